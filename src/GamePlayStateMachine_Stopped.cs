/*
 * Entered when the player dies: stops the character and all vehicles, plays the crash sound and
 * opens the Revive screen filled with this session's score, distance and coins.
 */
using System;
using UnityEngine;

public class GameplayStateMachine_Stopped : MonoBehaviour, AbstractStateMachine.IStateFunctions {

	[SerializeField]
	private SharedObjectInstance sharedObjectInstance;
	
	public void StartState(Enum oldState, Enum newState) {
		try {
			sharedObjectInstance.GetInstance<LaneRunnerController>("LaneRunnerController").StopMovement(true);		
			sharedObjectInstance.GetInstance<PlayerControls>("PlayerControls").enabled = false;

			GameplayManager.Instance.StopAllVehicles();

			SoundManager.GetInstance().PlayCrash();

			UIDataManager.Instance.ChangeValue("GameTotalScore", GameplayManager.Instance.SessionTotalScore.ToString());
			UIDataManager.Instance.ChangeValue("GameDistanceTravelled", GameplayManager.Instance.SessionDistance.ToString());
			UIDataManager.Instance.ChangeValue("GameCoinsCollected", GameplayManager.Instance.SessionCoins.ToString());
			
			UIScreenManager.Instance.Show("Revive");
		}
		catch(System.Exception ex) {
			// An exception in any of these steps is shown in a message dialog with its stack trace
			// instead of propagating, in which case the Revive screen may not appear.
			UIScreenManager.Instance.Get<MessageDialogScreen>("MessageDialog").SetOk("Exception: " + ex.Message + ":" + ex.StackTrace);
		}
	}

	public void UpdateState(Enum state) {

	}
	
	public void EndState(Enum oldState, Enum newState) {
		
	}
}
