/*
 * Stores the callback given to LoadSegments; LoadSegmentComplete calls it with the loaded
 * GameObject array, so LoadSegments must come first.
 */
using UnityEngine;
using System;

public abstract class AbstractSegmentLoader : MonoBehaviour 
{
	private Action<GameObject[]> onSegmentLoaded;
	
	public virtual void LoadSegments(Action<GameObject[]> retFunction)
	{
		onSegmentLoaded = retFunction;
	}

	public virtual void LoadSegmentComplete(GameObject[] objectArr)
	{
		onSegmentLoaded(objectArr);
	}
}
