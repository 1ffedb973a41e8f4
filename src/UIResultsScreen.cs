/*
 * Shows end-of-run results. On enable it compares the session score with the stored high score,
 * flags and stores a new best, credits the session coins, fills the labels, and logs time,
 * distance and coin events; any exception there is logged and skipped. Update keeps the in-game
 * screen hidden and the coin total current. The buttons go home, to the shop or to coin purchase,
 * or restart with the same every-fifth-time interstitial rule as the pause menu.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

using UnityEngine.SocialPlatforms.Impl;

public class UIResultsScreen : UIScreen 
{
	#region variables
		
		[SerializeField]private UILabel totalCareerScore;
		[SerializeField]private UILabel coins;
		[SerializeField]private UILabel coinsCollected;
		[SerializeField]private UILabel distanceTravelled;
		[SerializeField]private UILabel totalScore;
		
		[SerializeField] private GameObject newHighScoreDisplay;
		[SerializeField] private GameObject postHighScoreButton;
		
		UIInGame ingameScreen;


	#endregion
	
	#region account properties

		private UIInGame InGameScreen{
			get{
				if(ingameScreen == null){
					ingameScreen = (UIInGame) FindObjectOfType(typeof(UIInGame));
				}
				return ingameScreen;
			}
		}

	#endregion

	#region monobehaviour
		void Update()
		{
			// Checked every frame, so the in-game screen stays hidden even if something turns it
			// back on while results are shown.
			if(InGameScreen != null && InGameScreen.gameObject.active){
				InGameScreen.gameObject.SetActive(false);
			}
			// Refreshed every frame, so changes to the coin total, such as purchases from the
			// coins screen, appear at once.
			coins.text = GameData.Instance.CoinsCount.ToString();
		}
	

		void OnEnable()
		{
			try
			{
				
				GameData gd = GameData.Instance;
				
				int score = GameplayManager.Instance.SessionTotalScore;
				
					// The test is strictly greater, so tying the high score shows no banner; the
					// new score is stored after the post flag is set.
					if(score > gd.HighScore )
					{
						gd.SetYesHighScoreToPost();
						newHighScoreDisplay.SetActive(true);
						postHighScoreButton.SetActive(true);

						gd.HighScore = score;
					}
					else
					{
						newHighScoreDisplay.SetActive(false);
						postHighScoreButton.SetActive(false);
					}
				
				// Session coins are added to the saved total each time this screen is enabled,
				// before UpdateDisplay reads CoinsCount.
				gd.AddCoins(GameplayManager.Instance.SessionCoins);

				UpdateDisplay();
				UpdateAnalytics();
			}
			catch(System.Exception)
			{
				Debug.Log("Error updating results on enable.");	
			}

			//Back button registering

			BackButtonActionManager.Instance.RegisterBackAction(GoToHomeScreen);
		}
		void OnDisable()
		{
			BackButtonActionManager.Instance.PopAction(GoToHomeScreen);
		}
	#endregion
		
	private void UpdateAnalytics()
	{
		 GameplayManager gm = GameplayManager.Instance;
		
		int coinsCollected = gm.SessionCoins;
		int distanceTravelled = gm.SessionDistance;

		Source.EventLogger.IResultEventComputer eventcomputer = new Source.EventLogger.TimeEventComputer();
		eventcomputer.LogEvent((int)TSManilaRush.runTimer);
		eventcomputer = new Source.EventLogger.DistanceEventComputer();
		eventcomputer.LogEvent(distanceTravelled); 

		eventcomputer = new Source.EventLogger.CoinEventComputer();
		eventcomputer.LogEvent(coinsCollected); 

		Debug.Log("Total Run Time: " + (int)TSManilaRush.runTimer);
		// The run time is zeroed after logging, so the next run's timer starts from zero.
		TSManilaRush.runTimer = 0;
		UnityEngine.Debug.Log("UpdateAnalytics()");
	}


	#region screen buttons
		public void GoToHomeScreen()
		{
			StMan.CloseResultsScreen();
		ChartboostHandler.showInterstitial(delegate() {
				StMan.GoToMainMenu();
			});
		}
		
		public void GoToShop()
		{
			StMan.CloseResultsScreen();
			StMan.GoToShoppingScreen();
		}
		
		public void GoToPurchaseCoins()
		{
			StMan.BringUpPurchaseCoinsScreen();
		}
		
		public void RestartGame()
		{
			StMan.CloseResultsScreen();
			// Uses the same counter as the pause menu: on the fifth restart, the restart waits for
			// the interstitial callback and the count resets to 1.
			if (GameplayManager.Instance.restartCount == 5) 
			{
				ChartboostHandler.showInterstitial (delegate() {
					InGameScreen.gameObject.SetActive(true);
					GameplayManager.Instance.StateMachine.RestartGame();
				});
				//reset counter
				GameplayManager.Instance.restartCount = 1;					
			}
			else
			{
				InGameScreen.gameObject.SetActive(true);
				GameplayManager.Instance.StateMachine.RestartGame();
													
				GameplayManager.Instance.restartCount ++;
			}		
		}
		
		
	#endregion
	
	#region functions
		
		public void UpdateDisplay()
		{
			GameData gd = GameData.Instance;
			
			totalCareerScore.text = gd.HighScore.ToString();
			
			coins.text = gd.CoinsCount.ToString();
			
			GameplayManager gm = GameplayManager.Instance;

			coinsCollected.text = gm.SessionCoins.ToString();
			distanceTravelled.text = gm.SessionDistance.ToString() + "m";
			totalScore.text = gm.SessionTotalScore.ToString();
		}
		
	#endregion
	
}
