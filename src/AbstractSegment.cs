/*
 * Places segments end to end by moving one so that its start or end alignment point, given in
 * local space, lands on the neighbour's matching point.
 */
using UnityEngine;

public abstract class AbstractSegment<T> : MonoBehaviour {
	public Vector3 startAlignmentOffset, endAlignmentOffset;
	public LinePath linePath;

	public abstract T SegmentID { get;}
	public abstract T SegmentEndID { get;}

	public void ConnectFrontSegment(AbstractSegment<T> sourceSegment) {
		transform.position = sourceSegment.GetTransformedEndOffset();
		// With identity rotation, a source end at (0,0,10) and a start offset of (0,0,-2) give a
		// pivot of (0,0,12), so the start point sits on (0,0,10).
		transform.position -= (GetTransformedStartOffset() - transform.position);
	}

	public void ConnectBackSegment(AbstractSegment<T> sourceSegment){
		transform.position = sourceSegment.GetTransformedStartOffset();
		transform.position -= (GetTransformedEndOffset() - transform.position);
	}
	
	public Vector3 GetTransformedEndOffset() {
		return transform.TransformPoint(endAlignmentOffset);
	}
	public Vector3 GetTransformedStartOffset() {
		return transform.TransformPoint(startAlignmentOffset);
	}
}
