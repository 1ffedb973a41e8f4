/*
 * Collects distinct segment names per identifier for subclasses, which pick a following segment
 * through GetNextSegment.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class AbstractSegmentSelectionManager<T> {
	
	private Dictionary<T, List<string>> segmentNames;

	public abstract string GetNextSegment(T currentSegmentIdentifier);

	public void AddSegmentNames(T segmentIdentifier, string segmentName) {
		// The dictionary is created on the first add.
		if(segmentNames == null) {
			segmentNames = new Dictionary<T, List<string>>();
		}

		if(segmentNames.ContainsKey(segmentIdentifier) == false) {
			segmentNames.Add(segmentIdentifier, new List<string>());
		}

		// A name already listed under this identifier is ignored.
		if(segmentNames[segmentIdentifier].Contains(segmentName) == false){
			segmentNames[segmentIdentifier].Add(segmentName);
		}

	}

	protected string[] GetSegmentNames(T segmentIdentifier) {
		// An identifier with no names gives null rather than an empty array; otherwise the caller
		// gets a copy of the list.
		if(segmentNames.ContainsKey(segmentIdentifier) == false) {
			return null;
		}
		return segmentNames[segmentIdentifier].ToArray();
	}

}
