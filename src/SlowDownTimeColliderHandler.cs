/*
 * Starts slow time while the SlowTime skill is equipped and something stays in this trigger. It
 * stops slow time once a physics step passes with no OnTriggerStay call.
 */
using UnityEngine;

public class SlowDownTimeColliderHandler : MonoBehaviour 
{
	[SerializeField] private LaneRunnerController laneRunnerController;
	
	private bool hasObject;
	private bool activeSlow;

	private void OnTriggerStay(Collider other)
	{
		hasObject = true;

		if (GameData.Instance.EquipedSkill("SlowTime"))
		{
			if (GameplayManager.Instance.StateMachine.CurrentState.Equals(GameplayStateMachine.GameState.GameStart))
			{
				laneRunnerController.StartSlowTime();
			}

			activeSlow = true;
		}
	}

	private void FixedUpdate()
	{
		if (!GameplayManager.Instance.StateMachine.CurrentState.Equals(GameplayStateMachine.GameState.GameStart))
		{
			hasObject = false;
			activeSlow = false;
			return;
		}
	
		if (hasObject)
		{
			// This flag is cleared every step, so the next step sees it as true only if
			// OnTriggerStay ran again.
			hasObject = false;
		}
		else if (!hasObject && activeSlow)
		{
			activeSlow = false;
			laneRunnerController.StopSlowTime();
		}
	}
}
