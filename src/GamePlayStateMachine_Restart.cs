/*
 * Continues after a revive: the game is reset with the score kept, then the first update moves on
 * to the Intro countdown.
 */
using System;
using UnityEngine;

public class GameplayStateMachine_Restart : MonoBehaviour, AbstractStateMachine.IStateFunctions {
	[SerializeField]
	private SharedObjectInstance sharedObjectInstance;
	
	public void StartState(Enum oldState, Enum newState) {
		GameplayManager.Instance.InitializeGame(true);
	}

	public void UpdateState(Enum state) {
		GameplayManager.Instance.StateMachine.StartGame();
	}

	public void EndState(Enum oldState, Enum newState) {

	}
}
