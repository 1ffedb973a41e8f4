/*
 * Makes the character's renderer flicker for a set time. StartModifier loads both countdowns and
 * each UpdateModifier toggles visibility whenever the blink interval runs out. When the total time
 * elapses the modifier ends itself, and EndModifier leaves the renderer visible.
 */
using UnityEngine;

public class BlinkModifier : MonoBehaviour, IPropertyModifier {
	[SerializeField]
	private CharacterContainerManager characterContainerManager;
	[SerializeField]
	private PropertyModifierScript propertyModifier;

	[SerializeField]
	private float blinkDuration;
	[SerializeField]
	private float blinkLengthValue;

	private float duration;
	private float blinkLength;

	#region IPropertyModifier implementation
	public void StartModifier() {
		duration = blinkDuration;
		blinkLength = blinkLengthValue;

		characterContainerManager.CharacterRenderer.enabled = true;
	}
	
	public void UpdateModifier () {
		duration -= Time.deltaTime;
		blinkLength -= Time.deltaTime;

		// With blinkLengthValue 0.1 and blinkDuration 1, visibility flips about every 0.1 seconds,
		// roughly ten times before the end. The end can land while the renderer is hidden, which
		// is why EndModifier forces it back on.
		if(blinkLength <= 0f) {
			characterContainerManager.CharacterRenderer.enabled = !characterContainerManager.CharacterRenderer.enabled;
			blinkLength = blinkLengthValue;
		}

		if(duration <= 0f) {
			propertyModifier.EndPropertyModifier(this);
		}
	}

	public void EndModifier () {
		characterContainerManager.CharacterRenderer.enabled = true;
	}

	public void PauseModifier () {}
	
	public void UnpaseModifier () {}
	#endregion
}
