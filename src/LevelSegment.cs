/*
 * Exposes the serialized start and end segment IDs as this segment's identifiers, plus a public
 * probability weight.
 */
using UnityEngine;

public class LevelSegment : AbstractSegment<int> {
	[SerializeField] private int segmentID;
	[SerializeField] private int endSegmentID;
	
	public int probabilityWeight;

	public override int SegmentID {
		get {
			return segmentID;
		}
	}

	public override int SegmentEndID {
		get {
			return endSegmentID;
		}
	}
}
