/*
 * Gives the runner a timed speed boost with a barrier. SetHeadStartDuration or SetDashDuration
 * must run first to fill runDuration. StartModifier then saves the current speed, applies runSpeed
 * and shows the countdown, effect and barrier. When the countdown expires the modifier ends itself
 * and starts the BlinkModifier registered on the same PropertyModifierScript. EndModifier undoes
 * the speed, barrier and effects and tells the item spawner to resume.
 */
using UnityEngine;

public class DashModifier : MonoBehaviour, IPropertyModifier {
	[SerializeField]
	private PropertyModifierScript propertyModifier;
	[SerializeField]
	private LaneRunnerController laneRunnerController;
	[SerializeField]
	private LineRunner lineRunner;
	[SerializeField]
	private GameObject barrier;

	[SerializeField]
	private float runSpeed;
	[SerializeField]
	private float headStartDurationValue;
	[SerializeField]
	private float dashDurationValue;
	[SerializeField]
	private float[] upgradeAppendDuration = new float[1];

	/// <summary>
	/// runDuration is the length chosen beforehand; duration is the live countdown copied from it
	/// on each start.
	/// </summary>
	private float duration;
	private float runDuration;
	private float oldSpeed;

	public void SetHeadStartDuration() {
		runDuration = headStartDurationValue;
		
	}
	
	public void SetDashDuration() {
		// The upgrade level indexes upgradeAppendDuration, so the array needs an entry for every
		// level. For example, dashDurationValue 5 with level 1 appending 2 gives 7 seconds, or 17
		// with PowerUpExtender equipped.
		runDuration = dashDurationValue + upgradeAppendDuration[GameData.Instance.AgilaDurationUpgrade];

		if(GameData.Instance.EquipedSkill("PowerUpExtender")) {
			runDuration += 10f;
		}
	}

	#region IPropertyModifier implementation
	public void StartModifier() {
		oldSpeed = lineRunner.GetSpeed();
		lineRunner.SetSpeed(runSpeed);

		duration = runDuration;

		UICustomManager.Instance.Get<RunnerAbilityCountdownCustom>().SetAbilityCountdown(duration, "energydrink");
		VfxManager.GetInstance().ShowAgilaVfx();
		barrier.SetActive(true);
	}
	
	public void UpdateModifier() {
		duration -= Time.deltaTime;

		if(duration <= 0f) {
			// Ending first runs EndModifier, which restores speed and hides the barrier, before
			// the blink starts. The blink is looked up by its class name as registered in
			// PropertyModifierScript.Awake.
			propertyModifier.EndPropertyModifier(this);
			propertyModifier.StartPropertyModifier("BlinkModifier");
		}
	}

	public void EndModifier() {
		lineRunner.SetSpeed(oldSpeed);

		if(laneRunnerController.IsInvunurable) {
			laneRunnerController.IsInvunurable = false;
		}

		UICustomManager.Instance.Get<RunnerAbilityCountdownCustom>().HideAbility("energydrink");
		VfxManager.GetInstance().HideAgilaVfx();
		barrier.SetActive(false);
		ItemSpawnerManager.Instance.EnableSpawnItems();
		ItemSpawnerManager.Instance.UnspawnPickedUpItem("EnergyDrink");
	}
	
	public void PauseModifier() {}
	
	public void UnpaseModifier() {}
	#endregion
}
