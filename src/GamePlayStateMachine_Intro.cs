/*
 * Shows a countdown before the run, then switches the machine to GameStart.
 */
using System;
using UnityEngine;

public class GameplayStateMachine_Intro : MonoBehaviour, AbstractStateMachine.IStateFunctions {
	
	[SerializeField]
	private SharedObjectInstance sharedObjectInstance;
	
	private float duration;
	[SerializeField]
	private float countDownDuration = 4f;
	
	public void StartState(Enum oldState, Enum newState) {
		duration = countDownDuration;
        Debug.Log("IntroState!");
        UIDataManager.Instance.ChangeValue("GameCountdown", Mathf.CeilToInt(duration).ToString());
        UIVisibilityManager.Instance.Show("CoundownTimer");
	}
	
	public void UpdateState(Enum state) {
		duration -= Time.deltaTime;
		// Shows one less than the time left. With the default 4 seconds, StartState shows "4" and
		// the first frame shows "3". The state switches to GameStart with "GO!" once 1 second or
		// less remains.
		UIDataManager.Instance.ChangeValue("GameCountdown", Mathf.CeilToInt(duration - 1f).ToString());
		if(duration <= 0f) {
			UIDataManager.Instance.ChangeValue("GameCountdown", string.Empty);
		}
		else if(duration <= 1f) {
			GameplayManager.Instance.StateMachine.GameProper();
			UIDataManager.Instance.ChangeValue("GameCountdown", "GO!");
			UIVisibilityManager.Instance.Hide("CoundownTimer");
		}
	}
	
	public void EndState(Enum oldState, Enum newState) {
		
	}
}
