/*
 * Pause overlay that pauses gameplay when enabled and offers resume, return to the menu after
 * confirmation, and restart; each ended run adds to the mileage that gates interstitials.
 */
using UnityEngine;

public class PauseScreen : UIScreenManager.UIScreen {

    void OnEnable() {
        if(GameplayManager.Instance != null) {
            GameplayManager.Instance.StateMachine.PauseGame();
        }
    }

    #region public functions
    /// <summary>
    /// Closes this screen before play resumes.
    /// </summary>
    public void Resume() {
        UIScreenManager.Instance.Back();
        GameplayManager.Instance.StateMachine.ResumeGame();
    }

    public void MainMenu() {
        UIScreenManager.Instance.Get<MessageDialogScreen>("MessageDialog").SetYesNo("Are you sure you want to end your session?", () => {
            //add to milage
            GameData.Instance.AppendMilage(1);

            ApplicationMain.Instance.StopGame();
        });
    }

    /// <summary>
    /// Counts the abandoned run, then restarts. Once mileage exceeds
    /// ChartboostHandler.MILAGE_THRESHOLD, the restart runs in the interstitial callback, which
    /// also resets mileage; otherwise the pause screen is closed and the game restarts directly.
    /// </summary>
    public void Restart() {
        GameData.Instance.AppendMilage(1);

        if(GameData.Instance.Milage > ChartboostHandler.MILAGE_THRESHOLD) {
            ChartboostHandler.showInterstitial(() => { 
                UIScreenManager.Instance.Show("InGame");
                GameplayManager.Instance.StateMachine.RestartGame();

                //reset milage if successfully shown
                GameData.Instance.ResetMilage();
            });
        } else {
            //hide self
            UIScreenManager.Instance.Back();

            UIScreenManager.Instance.Show("InGame");
            GameplayManager.Instance.StateMachine.RestartGame();
        }
    }

	#endregion

	#region Android

	/// <summary>
	/// Back closes the pause screen through the base handler and resumes play.
	/// </summary>
	public override void OnBack() {
        base.OnBack();

        GameplayManager.Instance.StateMachine.ResumeGame();
    }

	#endregion
}
