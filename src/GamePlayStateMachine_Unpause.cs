/*
 * Counts down after a pause the same way as the intro, then restores vehicles, runner, lane
 * controller and input and returns to GameStart. GameStart's StartState skips its start-of-run
 * steps because the old state is Unpause.
 */
using System;
using UnityEngine;

public class GameplayStateMachine_Unpause : MonoBehaviour, AbstractStateMachine.IStateFunctions {
	[SerializeField]
	private SharedObjectInstance sharedObjectInstance;
	
	private float duration;
	[SerializeField]
	private float countdownDuration = 4f;
	
	public void StartState(Enum oldState, Enum newState) {
		duration = countdownDuration;
        Debug.Log("UnpauseState!");
        UIDataManager.Instance.ChangeValue("GameCountdown", Mathf.CeilToInt(duration).ToString());
        UIVisibilityManager.Instance.Show("CoundownTimer");
	}
	
	public void UpdateState(Enum state) {
		duration -= Time.deltaTime;
		UIDataManager.Instance.ChangeValue("GameCountdown", Mathf.CeilToInt(duration - 1f).ToString());
		if(duration <= 0f) {
			UIDataManager.Instance.ChangeValue("GameCountdown", string.Empty);
		}
		else if(duration <= 1f) {

			// Each call here reverses the matching step of the Pause state, all in the same frame
			// as the switch to GameStart, so play resumes as "GO!" appears.
			GameplayManager.Instance.ResumeAllVehicles();
			sharedObjectInstance.GetInstance<LineRunner>("LineRunner").Resume();
			sharedObjectInstance.GetInstance<LaneRunnerController>("LaneRunnerController").IsPaused = false;
			sharedObjectInstance.GetInstance<PlayerControls>("PlayerControls").enabled = true;
			
			
			
			GameplayManager.Instance.StateMachine.GameProper();
			UIDataManager.Instance.ChangeValue("GameCountdown", "GO!");
			UIVisibilityManager.Instance.Hide("CoundownTimer");
		}
	}
	
	public void EndState(Enum oldState, Enum newState) {

	}
}
