/*
 * Slides the character between lanes by interpolating its local x over changeLaneDuration.
 * SetMovemenTargets must be called before StartModifier to pick the from and to lanes. Each update
 * advances the interpolation and drives the animator's Direction value. Once time is past, it
 * commits the target lane, ends itself and replays any move queued on LaneRunnerController. Reset
 * and CancelMovement snap x back to the current lane.
 */
using UnityEngine;

public class MoveModifier : MonoBehaviour, IPropertyModifier {
	[SerializeField]
	private PropertyModifierScript propertyModifier;
	[SerializeField]
	private LaneRunnerController laneRunnerController;
	[SerializeField]
	private CharacterContainerManager characterContainerManager;
	/// <summary>
	/// Local x offsets ordered by lane index; LaneCount is this array's length, and every index
	/// used here must fall inside it.
	/// </summary>
	[SerializeField]
	private float[] laneOffsets = new float[]{-0.625f, 0f, 0.625f};
	[SerializeField]
	private int startIndex;
	[SerializeField]
	private float changeLaneDuration;

	private float duration;

	private float fromOffset;
	private float toOffset;
	private int toIndex;
	private float direction;

	public int CurrentPositionIndex {
		get; private set;
	}

	public int LaneCount {
		get {
			return laneOffsets.Length;
		}
	}

	public void SetMovemenTargets(int fromIndex, int toIndex) {
		fromOffset = laneOffsets[fromIndex];
		toOffset = laneOffsets[toIndex];
		this.toIndex = toIndex;

		// The sign of the lane step: moving from lane 1 to 2 gives +1 and from 1 to 0 gives -1. It
		// scales the animator Direction value below.
		direction = toIndex - fromIndex;
	}

	public void Reset() {
		CurrentPositionIndex = startIndex;

		Vector3 pos = transform.localPosition;
		pos.x = laneOffsets[CurrentPositionIndex];
		pos.y = 0f;

		transform.localPosition = pos;

		characterContainerManager.CharacterAnimator.SetInteger("RunType", 1);
		characterContainerManager.CharacterAnimator.SetFloat("Direction", 0f);
	}

	public void CancelMovement() {
		Vector3 pos = transform.localPosition;
		pos.x = laneOffsets[CurrentPositionIndex];

		transform.localPosition = pos;

		characterContainerManager.CharacterAnimator.SetFloat("Direction", 0f);
	}

	#region IPropertyModifier implementation
	public void StartModifier() {
		duration = changeLaneDuration;
	}
	
	public void UpdateModifier () {
		// The check runs before the decrement, so the move ends on the frame after duration first
		// goes negative. That earlier frame already placed x at toOffset. The rest of this method
		// still runs on the frame it ends.
		if(duration < 0f) {
			propertyModifier.EndPropertyModifier(this);
			CurrentPositionIndex = toIndex;

			characterContainerManager.CharacterAnimator.SetFloat("Direction", 0f);

			// A queued right move takes priority over a queued left one, and both flags are
			// cleared after either move.
			if(laneRunnerController.queuedRight) {
				laneRunnerController.MoveRight();
				laneRunnerController.queuedRight = false;
				laneRunnerController.queuedLeft = false;
			} else if (laneRunnerController.queuedLeft) {
				laneRunnerController.MoveLeft();
				laneRunnerController.queuedRight = false;
				laneRunnerController.queuedLeft = false;
			}
		}

		duration -= Time.deltaTime;

		Vector3 pos = transform.localPosition;
		// Progress t is 1 - duration/changeLaneDuration, clamped to 0..1. With 0.2 left of 0.3, t
		// is 1/3, so moving from lane 0 to 1 gives x = lerp(-0.625, 0, 1/3), about -0.417.
		pos.x = Mathf.Lerp(fromOffset, toOffset, Mathf.Clamp(1f - duration/changeLaneDuration, 0f, 1f));

		// PingPong of 2t over 1 rises from 0 to 1 over the first half and falls back over the
		// second, so the lean peaks mid-move. For example, t = 0.25 and t = 0.75 both give 0.5,
		// times the direction sign.
		characterContainerManager.CharacterAnimator.SetFloat("Direction", direction * Mathf.PingPong(Mathf.Clamp(1f - duration/changeLaneDuration, 0f, 1f) * 2f, 1f));

		transform.localPosition = pos;
	}

	public void EndModifier () {
		// When ended early by name or by clearing, the target lane is committed only if 0.1
		// seconds or less remain; otherwise CurrentPositionIndex keeps the old lane.
		if(duration <= 0.1f) {
			CurrentPositionIndex = toIndex;
		}
	}

	public void PauseModifier () {}

	public void UnpaseModifier () {}
	#endregion
}
