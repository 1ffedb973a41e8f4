/*
 * Returns a uniformly random segment name for the identifier, or null when GetSegmentNames returns
 * null.
 */
using UnityEngine;

public class RunnerSegmentManager : AbstractSegmentSelectionManager<int> {
	public override string GetNextSegment(int currentSegmentIdentifier) {
		string[] names = GetSegmentNames(currentSegmentIdentifier);
		if (names == null) {
			return null;
		}
		string segment = names[Random.Range(0, names.Length)];
		return segment;
	}
}
