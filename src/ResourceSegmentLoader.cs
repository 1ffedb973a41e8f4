using System;
using UnityEngine;

public class ResourceSegmentLoader : AbstractSegmentLoader {
	private string resourcePath = "Segment";
	
	public override void LoadSegments(Action<GameObject[]> retFunction) {
		base.LoadSegments(retFunction);
		
		var loaded = Resources.LoadAll(resourcePath);
		GameObject[] resourcesFound = Array.ConvertAll(loaded, item => (GameObject)item);
		
		LoadSegmentComplete(resourcesFound);
	}
}
