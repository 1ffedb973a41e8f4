/*
 * Halves global physics gravity for a timed period. StartModifier totals the duration from the
 * base, the upgrade level and an optional skill bonus, saves Physics.gravity before scaling it,
 * shows the countdown and boots effect, and switches the run animation to type 2. Updates count
 * down and end the modifier through PropertyModifierScript. EndModifier restores the saved
 * gravity, hides the UI and effect, sets run type 1 and lets the item spawner resume.
 */
using UnityEngine;

public class GravityShoesModifier : MonoBehaviour, IPropertyModifier {
	[SerializeField]
	private PropertyModifierScript propertyModifier;
	[SerializeField]
	private CharacterContainerManager characterContainerManager;

	[SerializeField]
	private float gravityShoesDuration;
	[SerializeField]
	private float[] upgradeAppendDuration = new float[1];

	private float duration;
	private Vector3 oldGravity;
	private string runAnimationType;

	#region IPropertyModifier implementation
	public void StartModifier() {
		duration = gravityShoesDuration + upgradeAppendDuration[GameData.Instance.GravityShoesDurationUpgrade];

		if(GameData.Instance.EquipedSkill("PowerUpExtender")) {
			duration += 10f;
		}

		oldGravity = Physics.gravity;
		// Physics.gravity is global, so every rigidbody in the scene is affected. For example, (0,
		// -9.81, 0) becomes (0, -4.905, 0), and EndModifier puts the saved value back.
		Physics.gravity *= 0.5f;

		UICustomManager.Instance.Get<RunnerAbilityCountdownCustom>().SetAbilityCountdown(duration, "gravityshoes");
		characterContainerManager.CharacterVFX.ShowCharacterVFX("GravityBootsVFX");
		characterContainerManager.CharacterAnimator.SetInteger("RunType", 2);

		// Run is triggered only while the animator's OnGround flag is true; in the air only
		// RunType changes.
		if(characterContainerManager.CharacterAnimator.GetBool("OnGround")) {
			characterContainerManager.CharacterAnimator.SetTrigger("Run");
		}
	}
	
	public void UpdateModifier() {
		duration -= Time.deltaTime;

		if(duration <= 0f) {
			// EndPropertyModifier runs EndModifier, which already sets RunType 1. The lines after
			// it add the grounded Run trigger, which EndModifier does not fire.
			propertyModifier.EndPropertyModifier(this);
			characterContainerManager.CharacterAnimator.SetInteger("RunType", 1);

			if(characterContainerManager.CharacterAnimator.GetBool("OnGround")) {
				characterContainerManager.CharacterAnimator.SetTrigger("Run");
			}
		}
	}

	public void EndModifier() {
		Physics.gravity = oldGravity;

		UICustomManager.Instance.Get<RunnerAbilityCountdownCustom>().HideAbility("gravityshoes");
		characterContainerManager.CharacterVFX.HideCharacterVFX("GravityBootsVFX");
		characterContainerManager.CharacterAnimator.SetInteger("RunType", 1);
		ItemSpawnerManager.Instance.EnableSpawnItems();
		ItemSpawnerManager.Instance.UnspawnPickedUpItem("GravityShoes");
	}
	
	public void PauseModifier() {}
	
	public void UnpaseModifier() {}
	#endregion
}
