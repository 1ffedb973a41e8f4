/*
 * Runs the active part of a run. StartState launches movement and enables controls as the run
 * begins. Each frame, UpdateState feeds the score and HUD, recycles track segments and ramps up
 * speed. Objects are fetched by string key from the shared registry that GameplayManager fills.
 */
using System;
using UnityEngine;

public class GameplayStateMachine_GameStart : MonoBehaviour, AbstractStateMachine.IStateFunctions {
	[SerializeField]
	private SharedObjectInstance sharedObjectInstance;
	private float speedIncrementCounter = 0;

	public void StartState(Enum oldState, Enum newState) {
		// Coming back from Unpause the run is already moving, so the start-of-run steps (head
		// start, timer reset, run counter) must not repeat.
		if(oldState.Equals(GameplayStateMachine.GameState.Unpause)) {
			return;
		}

		sharedObjectInstance.GetInstance<LaneRunnerController>("LaneRunnerController").StartMovement();
		
		sharedObjectInstance.GetInstance<PlayerControls>("PlayerControls").enabled = true;

		GameplayManager.Instance.CheckPrestartDash();
		TSManilaRush.runTimer = 0;

		GameData.Instance.SessionRunCounter++;

		if(!GameplayManager.Instance.IsRestart) {
			UIVisibilityManager.Instance.Hide("PrestartPowerup");
		}
		UIVisibilityManager.Instance.Hide("GameHeart");
	}

	public void UpdateState(Enum state) {
		ScoreSystem scoreSystem = sharedObjectInstance.GetInstance<ScoreSystem>("ScoreSystem");
		
		var runner = sharedObjectInstance.GetInstance<LineRunner>("LineRunner");
		var obstaclesLevelManager = sharedObjectInstance.GetInstance<LevelManager<int>>("ObstacleManager");
		var environmentLevelManager = sharedObjectInstance.GetInstance<LevelManager<int>>("EnvironmentManager");

		scoreSystem.TickDecrementPercentage();
		scoreSystem.TickMovement(runner.GetSpeed() * 2.5f);
		
		// Once the runner is more than one segment in, the oldest obstacle and environment
		// segments are removed and a new one is appended to each, so the track keeps being rebuilt
		// ahead.
		if(runner.GetPassedSegments() > 1) {
			obstaclesLevelManager.RemoveSegment(obstaclesLevelManager.FirstSegment, runner);
			obstaclesLevelManager.AddNextSegment(runner);

			environmentLevelManager.RemoveSegment(environmentLevelManager.FirstSegment, null);
			environmentLevelManager.AddNextSegment(null);
		}

		UICustomManager.Instance.Get<RunnerDistanceCoinsCustom>().SetDistance(Mathf.CeilToInt(scoreSystem.DistanceTravelled));
		UICustomManager.Instance.Get<RunnerMultiplierCustom>().SetFill(scoreSystem.MultiplierPercentage);

		// The counter gains Time.deltaTime every frame, so about once a second speed grows by 2 *
		// deltaTime while it is below 7; at 60 fps that is roughly 0.033 per second.
		if(speedIncrementCounter > 1f) {
			speedIncrementCounter = 0;
			if(runner.GetSpeed() < 7) {
				runner.SetSpeed(runner.GetSpeed() + (2 * Time.deltaTime));
			}
		}
		speedIncrementCounter += Time.deltaTime;

		TSManilaRush.runTimer += Time.deltaTime;
	}

	public void EndState(Enum oldState, Enum newState) {

	}
}
