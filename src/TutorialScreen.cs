/*
 * Paged tutorial that shows one page at a time and only moves forward. OnEnable hides all pages
 * and starts at index -1, so NextPage opens page 0; on the last page the next button is swapped
 * for the back button. FiredFromStart marks the visit so that leaving it starts the game once.
 */
using UnityEngine;

public class TutorialScreen : UIScreenManager.UIScreen
{
	[SerializeField]
	private GameObject[] tutorialPages;
	
	[SerializeField]
	private GameObject nextButton;

	[SerializeField]
	private GameObject backButton;

	private bool firedFromStart;
	private int pageIndex;

	/// <summary>
	/// OnEnable reset the tutorial pages.
	/// </summary>
	void OnEnable()
	{
		for (int i = 0; i < tutorialPages.Length; i++)
		{
			tutorialPages[i].SetActive(false);
		}

		pageIndex = -1;
		NextPage();
	}

	/// <summary>
	/// Informs the tutorialscreen this is opened at the start of the game to show a special.
	/// </summary>
	public void FiredFromStart()
	{
		firedFromStart = true;

		Show();
	}

	/// <summary>
	/// UIEvent - do the next page
	/// </summary>
	public void NextPage()
	{
		// With 3 pages, index 0 or 1 keeps next visible, and reaching index 2 hides next and shows
		// back. An empty array leaves every button untouched.
		bool isNextable = pageIndex < tutorialPages.Length - 1;

		if (isNextable)
		{
			if (pageIndex >= 0)
			{
				tutorialPages[pageIndex].SetActive(false);
			}

			pageIndex++;
			tutorialPages[pageIndex].SetActive(true);

			isNextable = pageIndex < tutorialPages.Length - 1;
			nextButton.SetActive(isNextable);
			backButton.SetActive(!isNextable);
		}
	}

	/// <summary>
	/// Fires the OnBack event
	/// </summary>
	public override void OnBack()
	{
		if (firedFromStart)
		{
			firedFromStart = false;
			ApplicationMain.Instance.StartGame();
		}

		base.OnBack();
	}
}
