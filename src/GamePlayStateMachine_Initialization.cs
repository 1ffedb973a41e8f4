/*
 * Entry state of a fresh run: StartState resets the game without keeping score, and the first
 * update moves on to the Intro countdown.
 */
using System;
using UnityEngine;

public class GameplayStateMachine_Initialization : MonoBehaviour, AbstractStateMachine.IStateFunctions {
	[SerializeField]
	private SharedObjectInstance sharedObjectInstance;
	
	public void StartState(Enum oldState, Enum newState) {
		GameplayManager.Instance.InitializeGame(false);
	}

	public void UpdateState(Enum state) {
		GameplayManager.Instance.StateMachine.StartGame();
	}

	public void EndState(Enum oldState, Enum newState) {
	}
}
