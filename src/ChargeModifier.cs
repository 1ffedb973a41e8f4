/*
 * Runs a fixed-length charge. StartModifier saves the line runner's speed and the rigidbody
 * constraints, freezes the body, applies chargeSpeed and starts the charge animation and effects.
 * Each update counts down, and at zero it restores the saved speed and ends itself through
 * PropertyModifierScript. That end call puts back the constraints, clears invulnerability and
 * hides the effects.
 */
using UnityEngine;

public class ChargeModifier : MonoBehaviour, IPropertyModifier {
	private float currentSpeed;
	private RigidbodyConstraints oldConstraints;

	private float duration;

	[SerializeField]
	private PropertyModifierScript propertyModifier;
	[SerializeField]
	private LaneRunnerController laneRunnerController;
	[SerializeField]
	private CharacterContainerManager characterContainerManager;
	[SerializeField]
	private LineRunner lineRunner;

	[SerializeField]
	private float chargeSpeed = 5f;
	[SerializeField]
	private float chargeDuration = 3f;

	#region IPropertyModifier implementation
	public void StartModifier () {
		currentSpeed = lineRunner.GetSpeed();
		oldConstraints = laneRunnerController.rigidbody.constraints;

		// FreezeAll holds the body on every axis while charging; oldConstraints lets EndModifier
		// return exactly to the earlier setting.
		laneRunnerController.rigidbody.constraints = RigidbodyConstraints.FreezeAll;

		duration = chargeDuration;

		lineRunner.SetSpeed(chargeSpeed);

		VfxManager.GetInstance().ShowAgilaVfx();
		characterContainerManager.CharacterAnimator.SetTrigger("ChargeStart");
		characterContainerManager.CharacterVFX.ShowCharacterVFX("CosmicChargeVFX");
	}
	
	public void UpdateModifier () {
		// Clamping keeps duration from going below zero, so the exact equality test below can
		// fire. For example, 0.02 left minus a 0.033 frame gives 0, not -0.013.
		duration = Mathf.Clamp(duration - Time.deltaTime, 0f, chargeDuration);

		if(duration == 0f) {
			// Restores the speed read in StartModifier; EndModifier does not touch speed, so this
			// is the step that undoes chargeSpeed.
			lineRunner.SetSpeed(currentSpeed);
			propertyModifier.EndPropertyModifier(this);
		}
	}

	public void EndModifier () {
		if(laneRunnerController.IsInvunurable) {
			laneRunnerController.IsInvunurable = false;
		}

		laneRunnerController.rigidbody.constraints = oldConstraints;
		characterContainerManager.CharacterAnimator.SetTrigger("ChargeEnd");
		VfxManager.GetInstance().HideAgilaVfx();
		characterContainerManager.CharacterVFX.HideCharacterVFX("CosmicChargeVFX");
	}

	public void PauseModifier () {}
	
	public void UnpaseModifier () {}
	#endregion
}
