/*
 * Turns on a magnet area object for a timed period. The length is the base, plus the upgrade bonus
 * for the piggy bank level, plus 10 seconds when the extender skill is equipped, and it is shown
 * as the "piggybank" countdown. Each update counts down until the modifier ends itself.
 * EndModifier turns the area off, hides the countdown and lets the item spawner resume.
 */
using UnityEngine;

public class MagnetModifier : MonoBehaviour, IPropertyModifier {
	[SerializeField]
	private PropertyModifierScript propertyModifier;
	[SerializeField]
	private GameObject magnetArea;
	[SerializeField]
	private float magnetDuration;
	[SerializeField]
	private float[] upgradeAppendDuration = new float[1];

	private float duration;
	#region IPropertyModifier implementation
	public void StartModifier() {
		// The bonus is indexed by PiggyBankDurationUpgrade. For example, magnetDuration 8 with an
		// upgrade entry of 2 gives 10 seconds, or 20 with the extender skill.
		duration = magnetDuration + upgradeAppendDuration[GameData.Instance.PiggyBankDurationUpgrade];

		if(GameData.Instance.EquipedSkill("PowerUpExtender")) {
			duration += 10f;
		}

		magnetArea.SetActive(true);
		UICustomManager.Instance.Get<RunnerAbilityCountdownCustom>().SetAbilityCountdown(duration, "piggybank");
	}

	public void UpdateModifier() {
		duration -= Time.deltaTime;
		
		if(duration <= 0f) {
			propertyModifier.EndPropertyModifier(this);
		}
	}

	public void EndModifier() {
		magnetArea.SetActive(false);
		UICustomManager.Instance.Get<RunnerAbilityCountdownCustom>().HideAbility("piggybank");
		ItemSpawnerManager.Instance.EnableSpawnItems();
		ItemSpawnerManager.Instance.UnspawnPickedUpItem("Piggy");
	}

	public void PauseModifier() {}

	public void UnpaseModifier() {}
	#endregion
}
