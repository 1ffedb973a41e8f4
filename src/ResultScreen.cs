/*
 * End-of-run results screen. On its first enable in a round it posts the session score, flags a
 * new high score and toggles the Facebook button, adds one to mileage and logs time, distance and
 * coin analytics. Restart passes through an interstitial once mileage is past the threshold, and
 * the menu and back key stop the game.
 */
using UnityEngine;
using System;

public class ResultScreen : UIScreenManager.UIScreen {
    [SerializeField]
    GameObject facebookButton;

    void OnEnable() {
        try {
            //run only once per GameplayManager Round
            if(GameplayManager.Instance.ShownResultFlag) return;

            // The flag is set before any work, so a later enable in the same round returns early
            // and neither posts nor adds mileage twice, even if this attempt threw.
            GameplayManager.Instance.ShownResultFlag = true;

            GameData gameData = GameData.Instance;

            int newScore = GameplayManager.Instance.SessionTotalScore;
            // The previous best is read before PostScore, so the comparison is against the score
            // known before this run.
            int hiScore = LeaderboardsHandler.Instance.PlayerScore;

            LeaderboardsHandler.Instance.PostScore(newScore);

			//if players high score is higher than last known, flag to post
            if(newScore > hiScore) {
                gameData.SetYesHighScoreToPost();

                // Published as the string True or False under AttainedHighScore.
                UIDataManager.Instance.ChangeValue("AttainedHighScore", true.ToString());
                if(!facebookButton.activeInHierarchy)
                    facebookButton.SetActive(true);
            } else {
                UIDataManager.Instance.ChangeValue("AttainedHighScore", false.ToString());

                facebookButton.SetActive(false);
            }

            gameData.AppendMilage(1);

            UpdateAnalytics();
        } catch(Exception) {
            // An exception anywhere above skips the remaining steps, mileage and analytics
            // included, and is only logged.
            Debug.Log("Error updating results on enable.");
        }
    }

    /// <summary>
    /// Feeds the run time (truncated to an int), the distance and the coins to one event computer
    /// each, then resets TSManilaRush.runTimer so the next run starts from zero.
    /// </summary>
    void UpdateAnalytics() {
        GameplayManager gp = GameplayManager.Instance;

        int sessionTotalCoins = gp.SessionCoins;
        int sessionTotalDistance = gp.SessionDistance;

        Source.EventLogger.IResultEventComputer events = new Source.EventLogger.TimeEventComputer();
        events.LogEvent((int)TSManilaRush.runTimer);

        events = new Source.EventLogger.DistanceEventComputer();
        events.LogEvent(sessionTotalDistance);

        events = new Source.EventLogger.CoinEventComputer();
        events.LogEvent(sessionTotalCoins);

        Debug.Log("Total Run Time: " + (int) TSManilaRush.runTimer);

        //reset TSPlugin timer
        TSManilaRush.runTimer = 0;

        Debug.Log("UpdateAnalytics()");
    }

    #region public functions

    public void MainMenu() {
        ApplicationMain.Instance.StopGame();
    }

    /// <summary>
    /// Unlike PauseScreen.Restart, this adds no mileage, because OnEnable already counted this run.
    /// </summary>
    public void Restart() {
        if(GameData.Instance.Milage > ChartboostHandler.MILAGE_THRESHOLD) {
            ChartboostHandler.showInterstitial(() => {
                UIScreenManager.Instance.Show("InGame");
                GameplayManager.Instance.StateMachine.RestartGame();

                //reset milage if successfully shown
                GameData.Instance.ResetMilage();
            });
        } else {
            UIScreenManager.Instance.Show("InGame");
            GameplayManager.Instance.StateMachine.RestartGame();
        }
    }

    public void PostToFacebook() {
    }

	#endregion
	#region Android

	/// <summary>
	/// Back leaves the run the same way MainMenu does.
	/// </summary>
	public override void OnBack() {
        ApplicationMain.Instance.StopGame();
    }

	#endregion
}
