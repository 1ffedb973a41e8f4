/*
 * Follows a target by turning to face it and easing toward a fixed offset from it. Start records
 * the rotation between the camera's original forward and the direction to the target, plus the
 * position offset, and Update reapplies both each frame so the original viewing angle relative to
 * the target is kept. Lock flags hold chosen rotation or position axes at their starting values.
 */
using UnityEngine;

public class RunnerCamera : MonoBehaviour {
	[SerializeField]
	private float movementDuration = 1f;
	[SerializeField]
	private float minMovementSpeed = 0.15f;
	[SerializeField]
	private Transform target;

	[SerializeField]
	private bool lockXMovement;
	[SerializeField]
	private bool lockYMovement;

	[SerializeField]
	private bool lockYRotation;
	[SerializeField]
	private bool lockXRotation;

	Quaternion orientationOffset;
	Vector3 oldEulerOrientation;

	Vector3 positionOffset;
	Vector3 oldCameraPosition;

	void Start () {
		Vector3 forward = transform.TransformDirection(Vector3.forward);
		oldEulerOrientation = transform.localRotation.eulerAngles;
		transform.LookAt(target.position, Vector3.up);
		orientationOffset = Quaternion.FromToRotation (transform.TransformDirection(Vector3.forward), forward);
		positionOffset = transform.localPosition - target.localPosition;
		oldCameraPosition = transform.localPosition;
	}

	void Update () {
		if(target == null)
			return;

		transform.LookAt (target.position);
		transform.localRotation *= orientationOffset;

		if(lockYRotation || lockXRotation) {
			Vector3 euler = transform.localRotation.eulerAngles;
			if(lockXRotation) {
				euler.x = oldEulerOrientation.x;
			}
			if(lockYRotation) {
				euler.y = oldEulerOrientation.y;
			}
			transform.localRotation = Quaternion.Euler(euler);
		}
		
		Vector3 localPoint = target.transform.localPosition + positionOffset;
		if(lockXMovement) {
			localPoint.x = oldCameraPosition.x;
		}
		if(lockYMovement) {
			localPoint.y = oldCameraPosition.y;
		}

		Vector3 pointDifferance = localPoint - transform.localPosition;
		movementDuration = Mathf.Clamp (movementDuration, float.Epsilon, float.MaxValue);
		// Speed grows with squared distance over movementDuration, with minMovementSpeed as a
		// floor: a gap of 2 with a duration of 1 moves at 4 units per second.
		float speed = Mathf.Clamp (1/movementDuration * pointDifferance.sqrMagnitude,minMovementSpeed,float.MaxValue) * Time.deltaTime;
		float distance = pointDifferance.magnitude;
		pointDifferance = pointDifferance.normalized;
		// Capping the step at the remaining distance keeps the camera from overshooting.
		pointDifferance *= Mathf.Min(speed,distance);
		transform.localPosition += pointDifferance;
	}
}
