/*
 * Cycles a button through background choices and applies the shown one if it is unlocked. A name's
 * position in the sprite-name list is also its index into the backgrounds list and into GameData.
 * A locked choice shows the lock icon and prompt, and leaves the active background and saved index
 * unchanged.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Togglable background (button)
/// </summary>
public class ToggleBackgroundButton : MonoBehaviour 
{
	[SerializeField] UISprite lockIcon;
	[SerializeField] GameObject prompt;

	[SerializeField] UISprite buttonSprite;

	[SerializeField] private List<GameObject> backgrounds;
	[SerializeField] private List<string> correspondingButtonSpriteNames;

	[SerializeField] string currentBackgroundButtonSpriteName;

	void OnEnable()
	{
		currentBackgroundButtonSpriteName = correspondingButtonSpriteNames[GameData.Instance.BackgroundIndex];
		UpdateDisplay();
	}

	public void Toggle()
	{
		int currentIndex = correspondingButtonSpriteNames.IndexOf(currentBackgroundButtonSpriteName);
		currentIndex++;
		
		// With 3 names, index 2 steps to 3 and wraps to 0; an unknown name gives -1, which steps
		// to 0.
		if (currentIndex < 0) 
			currentIndex = 0;
		else if (currentIndex >= correspondingButtonSpriteNames.Count)
			currentIndex = 0;
		
		currentBackgroundButtonSpriteName = correspondingButtonSpriteNames[currentIndex];
		
		UpdateDisplay();

	}

	void UpdateDisplay()
	{
		int currentIndex = correspondingButtonSpriteNames.IndexOf(currentBackgroundButtonSpriteName);

		if (currentIndex < 0) currentIndex = 0;
		
		currentBackgroundButtonSpriteName = correspondingButtonSpriteNames[currentIndex];
		
		buttonSprite.spriteName = currentBackgroundButtonSpriteName;
		
		GameData gameData = GameData.Instance;
		
		int[] unlockedObjects = gameData.UnlockedBackgrounds;
		
		for (int i = 0; i < unlockedObjects.Length; i++)
		{					
			if (unlockedObjects[i] == currentIndex)
			{
				foreach(GameObject go in backgrounds)
				{
					go.SetActive(false);
				}
				backgrounds[currentIndex].SetActive(true);
				gameData.BackgroundIndex = currentIndex;
				
				lockIcon.enabled = false;
				prompt.SetActive(false);
				return;
			}
		}
		
		// Deactivating first makes the prompt's OnEnable run again even when it was already
		// showing.
		prompt.SetActive(false);
		
		prompt.SetActive(true);
		lockIcon.enabled = true;
	}
}
