/*
 * Shrinks the character's capsule collider for a slide or roll and holds it there until the
 * animation finishes. Start hashes the two animator state names for the current character type.
 * StartModifier saves the collider shape, picks one of two slide types and fires the animator
 * trigger. UpdateModifier waits for the animator to enter either state, then ends the modifier
 * once it leaves both, and EndModifier restores the saved height and center.
 */
using UnityEngine;

public class DuckModifier : MonoBehaviour, IPropertyModifier {
	[SerializeField]
	private PropertyModifierScript propertyModifier;
	[SerializeField]
	private CharacterContainerManager characterContainerManager;
	[SerializeField]
	private CapsuleCollider capsuleCollider;
	[SerializeField]
	private float[] slideAnimationLength = {0.767f, 0.8f};

	private float currentHeight;
	private Vector3 center;

	private float duration;
	private int rollHash;
	private int slideHash;

	private bool startToWait;

	private void Start() {
		// CharacterType 1, 2 and 3 select the state-name prefix; any other value uses the "Err"
		// prefix.
		int charId = characterContainerManager.CharacterAnimator.GetInteger("CharacterType");
		slideHash = Animator.StringToHash((charId == 1 ?
				"Male" : charId == 2 ?
					"Robot" : charId == 3 ?
						"Female" :"Err") + "Slide.SlideAnimation");

		rollHash = Animator.StringToHash((charId == 1 ?
			"Male" : charId == 2 ?
			"Robot" : charId == 3 ?
			"Female" :"Err") + "Slide.RollAnimation");
	}

	#region IPropertyModifier implementation
	public void StartModifier() {
		currentHeight = capsuleCollider.height;
		center = capsuleCollider.center;
		// A height of twice the radius turns the capsule into a sphere, and raising the center by
		// half that height keeps its bottom at the local origin. For example, radius 0.3 gives
		// height 0.6 and center (0, 0.3, 0).
		capsuleCollider.height = capsuleCollider.radius * 2f;
		capsuleCollider.center = Vector3.up * capsuleCollider.height * 0.5f;

		// The integer overload of Random.Range excludes its upper bound, so slideType is 1 or 2,
		// matching the two entries of slideAnimationLength.
		int slideType = Random.Range(1, 3);
		characterContainerManager.CharacterAnimator.SetInteger("SlideType", slideType);
		characterContainerManager.CharacterAnimator.SetTrigger("Slide");

		duration = slideAnimationLength[slideType -1];
		startToWait = false;
	}
	
	public void UpdateModifier () {
		AnimatorStateInfo stateInfo = characterContainerManager.CharacterAnimator.GetCurrentAnimatorStateInfo(0);

		// The state check has two phases because the animator may not have entered the slide state
		// yet on the first frames. Ending only after a slide or roll state has been seen and then
		// left stops the collider from being restored before the animation starts.
		if (!startToWait)
		{
			if (stateInfo.nameHash == slideHash || stateInfo.nameHash == rollHash)
			{
				startToWait = true;
			}
		}
		else
		{
			if (stateInfo.nameHash != slideHash && stateInfo.nameHash != rollHash)
			{
				propertyModifier.EndPropertyModifier(this);
			}
		}
	}

	public void EndModifier () {
		capsuleCollider.height = currentHeight;
		capsuleCollider.center = center;
	}

	public void PauseModifier () {}
	
	public void UnpaseModifier () {}
	#endregion
}
