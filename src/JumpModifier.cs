/*
 * Launches the character upward. StartModifier sets the rigidbody's velocity straight up at
 * jumpForceValue and triggers one of two jump animations, and ChangeJumpForce replaces that
 * velocity mid-jump. No hook ends it from inside, so it stays active until ended by name or
 * cleared.
 */
using UnityEngine;

public class JumpModifier : MonoBehaviour, IPropertyModifier {
	[SerializeField]
	private CharacterContainerManager characterContainerManager;
	[SerializeField]
	private float jumpForceValue;

	private float jumpForce;

	public void ChangeJumpForce(float jumpForce) {
		this.jumpForce = jumpForce;
		// Assigning velocity replaces all current motion rather than adding to it; a force of 8
		// gives (0, 8, 0).
		rigidbody.velocity = Vector3.up * jumpForce;
	}

	#region IPropertyModifier implementation
	public void StartModifier() {
		jumpForce = jumpForceValue;
		rigidbody.velocity = Vector3.up * jumpForce;
		// The integer overload of Random.Range(1, 3) yields 1 or 2.
		characterContainerManager.CharacterAnimator.SetInteger("JumpType", Random.Range(1, 3));
		characterContainerManager.CharacterAnimator.SetTrigger("Jump");
	}
	
	public void UpdateModifier () {}

	public void EndModifier () {}

	public void PauseModifier () {}
	
	public void UnpaseModifier () {}
	#endregion
}
