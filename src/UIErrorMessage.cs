using UnityEngine;

public class UIErrorMessage : MonoBehaviour 
{
	[SerializeField] UILabel text; // The Error message text content. Use SetLabel(string) to change.

	void OnEnable()
	{
		// Registers this as a screen that would be in the back action
		BackButtonActionManager.Instance.RegisterBackAction(Hide);
	}

	void OnDisable()
	{
		// Removes this from the screen stack
		if (BackButtonActionManager.Instance != null)
		{
			BackButtonActionManager.Instance.PopAction(Hide);
		}
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	// For Button triggers
	public void BlockInput()
	{

	}

	// Changes the text
	public void SetLabel(string text)
	{
		this.text.text = text;
	}
}
