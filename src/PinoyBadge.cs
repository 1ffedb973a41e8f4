/*
 * Shows the badge widget only when the unlocked backgrounds list contains the value 1, and checks
 * again each time the object is enabled.
 */
using UnityEngine;

public class PinoyBadge : MonoBehaviour 
{
	[SerializeField] UIWidget widget = null;
	
	void OnEnable()
	{
		GameData gameData = GameData.Instance;
		int[] unlockedbackgrounds = gameData.UnlockedBackgrounds;
		widget.enabled = false;
		for (int i = 0; i < unlockedbackgrounds.Length; i++)
		{
			if (unlockedbackgrounds[i] == 1)
			{
				widget.enabled = true;
				break;
			}
		}
	}
}
