/*
 * The enum lists the gameplay states, and each public method is a named transition that the state
 * classes and managers call.
 */
using System;
using UnityEngine;

public class GameplayStateMachine : AbstractStateMachine {
	
	public enum GameState {
		Initialize,
		Intro,
		GameStart,
		Stopped,
		Restart,
		Pause,
		Unpause
	}
	
	public override Type GetStateType() { 
		return typeof(GameState);
	}

	public void StartGame() {
		ChangeState(GameState.Intro);
	}

	public void PauseGame() {
		// Pausing only takes effect mid-run, so pause requests in other states do nothing.
		if(CurrentState.Equals(GameState.GameStart)) {
			ChangeState(GameState.Pause);
			UIScreenManager.Instance.Show("Pause");
		}
	}

	public void ResumeGame() {
		ChangeState(GameState.Unpause);
	}

	/// <summary>
	/// RestartGame starts over from Initialize with a full reset, while ContinueGame goes through
	/// Restart and keeps the score.
	/// </summary>
	public void RestartGame() {
		ChangeState(GameState.Initialize);
	}

	public void ContinueGame() {
		ChangeState(GameState.Restart);
	}

	public void StopGame() {
		ChangeState(GameState.Stopped);
	}

	public void GameProper() {
		ChangeState(GameState.GameStart);
	}
}
