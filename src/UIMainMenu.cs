/*
 * Main menu screen. On enable it refreshes the high score and coin labels, shows the post-score
 * button and registers Application.Quit as the back action, which it removes on disable. Button
 * handlers go to other screens through StMan, and StartGame first destroys any object named
 * GameManager.
 */
using UnityEngine;

public class UIMainMenu : UIScreen
{
	
	private static bool onFirstVisit = true;

	[SerializeField] UILabel careerHighScore = null;
	[SerializeField] UILabel goldCoins = null;
	[SerializeField] GameObject postHighScoreButton;
	[SerializeField] private UIErrorMessage errorMessage;
	
	void OnEnable()
	{
		UpdateTextDisplay();
		postHighScoreButton.SetActive(true);

		BackButtonActionManager.Instance.RegisterBackAction(Application.Quit);
	}

	void OnDisable()
	{
		if (BackButtonActionManager.Instance != null)
		{
			BackButtonActionManager.Instance.PopAction(Application.Quit);
		}
	}
	
	public void UpdateTextDisplay()
	{
		careerHighScore.text = GameData.Instance.HighScore.ToString();
		goldCoins.text = GameData.Instance.CoinsCount.ToString();
	}
	
	void Start () 
	{
		SoundManager.GetInstance().PlayLoopingMusic();
	}

	
	public void DeleteGameSession()
	{
		GameObject gameSessionObject = GameObject.Find("GameManager");
		// DestroyImmediate removes it during this call rather than at the end of the frame, before
		// the tutorial or the session is started.
		if (gameSessionObject != null)
		{
			DestroyImmediate(gameSessionObject);
		}
	}
	
	//PLAY GAME button method
	//Starts the tutorial or a new game session
	public void StartGame()
	{
		DeleteGameSession();
		
		//Tutorial not yet played
		if(PlayerPrefs.GetInt("hasplayedtutorial",0) == 0)
		{
			// A tutorial flag of 0, which is also what an unsaved key returns, sends the player to
			// the tutorial.
			StMan.BringUpTutorialScreen(false);
		}
		else
		{
			StMan.StartGameSession();
		}
	}
	
	//OPEN SHOP Button method
	//Brings up the shopping screen
	public void GoToShop()
	{
		StMan.GoToShoppingScreen();
	}
	
	//OPEN SETTINGS
	public void GoToSettings()
	{
		StMan.BringUpSettings();
	}

	public void GoToPurchaseCoinsScreen()
	{
		Debug.Log("GoToPurchaseCoins");
		StMan.BringUpPurchaseCoinsScreen();
	}

	public void GoToCoinOpportunitiesScreen()
	{
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			errorMessage.SetLabel("You have no internet connection.");
			errorMessage.gameObject.SetActive(true);
			return;
		}

		StMan.BringUpCoinOpportunitiesScreen();
	}
}
