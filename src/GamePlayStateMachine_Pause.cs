/*
 * Freezes a running game: vehicles, track runner and lane controller are paused and input is
 * disabled, and nothing runs per frame until Unpause reverses each step.
 */
using System;
using UnityEngine;

public class GameplayStateMachine_Pause : MonoBehaviour, AbstractStateMachine.IStateFunctions {
	[SerializeField]
	private SharedObjectInstance sharedObjectInstance;
	
	public void StartState(Enum oldState, Enum newState) {
		GameplayManager.Instance.StopAllVehicles();
		
		sharedObjectInstance.GetInstance<LineRunner>("LineRunner").Pause();
		sharedObjectInstance.GetInstance<LaneRunnerController>("LaneRunnerController").IsPaused = true;

		
		sharedObjectInstance.GetInstance<PlayerControls>("PlayerControls").enabled = false;
	}
	
	public void UpdateState(Enum state) {
	}
	
	public void EndState(Enum oldState, Enum newState) {

	}
}
