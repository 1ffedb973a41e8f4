/*
 * Forwards in-game buttons to GameplayManager: pause, and the headstart dash and score multiplier
 * before the run starts; the back key also pauses.
 */
using UnityEngine;

public class InGameScreen : UIScreenManager.UIScreen {

    public void Pause() {
        GameplayManager.Instance.StateMachine.PauseGame();
    }

    public void ActivateHeadstart() {
        GameplayManager.Instance.SetPrestartDash();
    }

    public void ActivateScoreMultiplierBonus() {
        GameplayManager.Instance.SetPrestartMultiplier();
    }

    public override void OnBack() {
        Pause();
    }
}
