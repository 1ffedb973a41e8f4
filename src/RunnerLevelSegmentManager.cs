/*
 * Chooses the next segment name for a segment type: a per-type weighted randomizer when weights
 * were registered, a uniform pick otherwise.
 */
using UnityEngine;
using System.Collections.Generic;

public class RunnerLevelSegmentManager : AbstractSegmentSelectionManager<int> {
	private Dictionary<int, WeightedRandomizer> weightRandomizerDict = new Dictionary<int, WeightedRandomizer>();

	public void SetLevelWeights(int segmentType, string segmentName, int weight) {
		// A type's randomizer is created on the first weight registered for it.
		if (!weightRandomizerDict.ContainsKey(segmentType)) {
			weightRandomizerDict.Add(segmentType, new WeightedRandomizer());
		}
		weightRandomizerDict[segmentType].AddItem(segmentName, weight);
	}

	public override string GetNextSegment(int currentSegmentIdentifier) {
		string nextSegment = string.Empty;
		
		if (!weightRandomizerDict.ContainsKey(currentSegmentIdentifier)) {
			// Uniform fallback: each name of this type has an equal chance.
			string[] names = GetSegmentNames(currentSegmentIdentifier);
			nextSegment = names[Random.Range(0, names.Length)];
		} else {
			nextSegment = weightRandomizerDict[currentSegmentIdentifier].GetNextItem();
		}
		return nextSegment;
	}
}
