/*
 * Runs a timed power-up shown as the "2x" countdown. StartModifier sums the base length, the
 * upgrade bonus and an optional 10-second skill bonus, then shows the countdown and effect. Each
 * update counts down until the modifier ends itself. EndModifier hides both, lets the item spawner
 * resume and unspawns "Sun".
 */
using UnityEngine;

public class DoubleScoreModifier : MonoBehaviour, IPropertyModifier {
	[SerializeField]
	private PropertyModifierScript propertyModifier;
	[SerializeField]
	private float doubleScoreDuration;
	[SerializeField]
	private float[] upgradeAppendDuration = new float[1];

	private float duration;

	#region IPropertyModifier implementation
	public void StartModifier() {
		// Base 10 with an upgrade entry of 5 and PowerUpExtender equipped gives 10 + 5 + 10 = 25
		// seconds. The upgrade level must be a valid index into upgradeAppendDuration.
		duration = doubleScoreDuration + upgradeAppendDuration[GameData.Instance.DoubleScoreDurationUpgrade];

		if(GameData.Instance.EquipedSkill("PowerUpExtender")) {
			duration += 10f;
		}

		UICustomManager.Instance.Get<RunnerAbilityCountdownCustom>().SetAbilityCountdown(duration, "2x");
		VfxManager.GetInstance().ShowDoubleCoinsVfx();
	}
	
	public void UpdateModifier() {
		duration -= Time.deltaTime;

		if(duration <= 0f) {
			propertyModifier.EndPropertyModifier(this);
		}
	}

	public void EndModifier() {
		UICustomManager.Instance.Get<RunnerAbilityCountdownCustom>().HideAbility("2x");
		VfxManager.GetInstance().HideDoubleCoinsVfx();
		ItemSpawnerManager.Instance.EnableSpawnItems();
		ItemSpawnerManager.Instance.UnspawnPickedUpItem("Sun");
	}
	
	public void PauseModifier() {}
	
	public void UnpaseModifier() {}
	#endregion
}
