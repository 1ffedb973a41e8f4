/*
 * Loads every asset under the Resources "Segment" path, casts each one to GameObject, and passes
 * the array to LoadSegmentComplete.
 */
using System;
using UnityEngine;

public class ResourceSegmentLoader : AbstractSegmentLoader {
	private string resourcePath = "Segment";
	
	public override void LoadSegments(Action<GameObject[]> retFunction) {
		base.LoadSegments(retFunction);
		
		GameObject[] resourcesFound = Array.ConvertAll(Resources.LoadAll(resourcePath), item => (GameObject)item);
		
		LoadSegmentComplete(resourcesFound);
	}
}
