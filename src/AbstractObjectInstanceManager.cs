/*
 * Pools GameObjects under two keys, a type string and then an object name. GetObject pops a stored
 * inactive instance when one exists and otherwise clones a prefab registered through
 * AddObjectPrefab, naming the clone after its identifier so StoreObject later files it under the
 * same key. StoreObject deactivates an instance and parents it under this manager, by default one
 * frame later. Update resets the per-frame counter that GetObjectAsync uses and expires entries on
 * the timed removal list, which GetObject also prunes when it hands an object back out.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public abstract class AbstractObjectInstanceManager : MonoBehaviour
{
	/// <summary>
	/// The first prefab added under a name is kept; later prefabs with that name under the same
	/// type are ignored.
	/// </summary>
	Dictionary<string, Dictionary<string, GameObject>> objectPrefabs = new Dictionary<string, Dictionary<string, GameObject>>();
	Dictionary<string, Dictionary<string, List<GameObject>>> storedInstancedObjects = new Dictionary<string, Dictionary<string, List<GameObject>>>();
	List<TimedRemoveObject> timedRemoveObjectList = new List<TimedRemoveObject>();

	int asyncGetCount = 0;

	private class TimedRemoveObject
	{
		/// <summary>
		/// Shared by all entries and reset each Update; each Destroy uses it as its delay and then
		/// adds the frame time, so at 0.02 seconds per frame three expiries in one frame are
		/// destroyed after 0, 0.02 and 0.04 seconds.
		/// </summary>
		public static float destroyDelta;

		public TimedRemoveObject(string objectType, GameObject gObj, float timeToLive)
		{
			this.ObjectType = objectType;
			this.TimedObject = gObj;
			this.TimeToLive = timeToLive;
		}

		public string ObjectType { get; private set; }
		public string ObjectName { get { return TimedObject.name; } }
		public GameObject TimedObject { get; private set; }
		public float TimeToLive { get; private set; }

		public bool Tick()
		{
			this.TimeToLive -= Time.deltaTime;
			return this.TimeToLive <= 0;
		}

		public void Destroy()
		{
			Object.Destroy (TimedObject, destroyDelta);
			destroyDelta += Time.deltaTime;
			this.TimedObject = null;
		}

	}
	#region Unity Methods
	void Update()
	{
		asyncGetCount = 0;
		TimedRemoveObject.destroyDelta = 0f;
		for(int i = 0; i < timedRemoveObjectList.Count; i++)
		{
			if(timedRemoveObjectList[i].Tick())
			{
				// The object leaves its pool list before Destroy runs, because Destroy clears
				// TimedObject and ObjectName reads its name.
				storedInstancedObjects[timedRemoveObjectList[i].ObjectType][timedRemoveObjectList[i].ObjectName].Remove( timedRemoveObjectList[i].TimedObject );
				timedRemoveObjectList[i].Destroy();
				timedRemoveObjectList.RemoveAt(i);
				// Steps back so the entry that moved into this index after RemoveAt is not
				// skipped.
				i--;
			}
		}
	}
	#endregion Unity Methods

	public void AddObjectPrefab(string objectType, GameObject objectPrefab)
	{
		if (!objectPrefabs.ContainsKey(objectType))
		{
			objectPrefabs.Add(objectType, 
			                  new Dictionary<string, GameObject>()
			                  { {objectPrefab.name, objectPrefab} });
		}
		else if(!objectPrefabs[objectType].ContainsKey(objectPrefab.name))
		{
			objectPrefabs[objectType].Add(objectPrefab.name, objectPrefab);
		}
	}

	public void StoreObject(string objectType, GameObject instancedObject, int frame = 1)
	{
		if(gameObject.activeSelf) {
			StartCoroutine(StoreObjectCoroutine(objectType,instancedObject,frame));
		} else {
			// An inactive GameObject cannot start coroutines, so the enumerator is drained here
			// instead; each yield returns at once, so the object is stored immediately with no
			// frame delay.
			IEnumerator storeRoutine = StoreObjectCoroutine (objectType, instancedObject, frame);
			while(storeRoutine.MoveNext()) { }
		}
	}

	IEnumerator StoreObjectCoroutine(string objectType, GameObject instancedObject, int frame) {
		int i;
		for(i = 0; i < frame;i++) {
			yield return null;
		}
		instancedObject.SetActive(false);
		instancedObject.transform.parent = transform;

		if (!storedInstancedObjects.ContainsKey(objectType))
		{
			List<GameObject> storedObjectList = new List<GameObject>();
			storedObjectList.Add(instancedObject);
			storedInstancedObjects.Add(objectType,
			                           new Dictionary<string, List<GameObject>>()
			                           { {instancedObject.name, storedObjectList} });
		}
		else if (!storedInstancedObjects[objectType].ContainsKey(instancedObject.name))
		{
			List<GameObject> storedObjectList = new List<GameObject>();
			storedObjectList.Add( instancedObject );
			storedInstancedObjects[objectType].Add( instancedObject.name, storedObjectList );
		}
		else
		{
			storedInstancedObjects[objectType][instancedObject.name].Add( instancedObject );
		}
	}
	
	public GameObject GetObject(string objectType, string objectIdentifier)
	{
		GameObject obj = null;
		try
		{
			if ( storedInstancedObjects.ContainsKey( objectType ) && storedInstancedObjects[objectType].ContainsKey(objectIdentifier) && storedInstancedObjects[objectType][objectIdentifier].Count > 0)
			{
				obj = storedInstancedObjects[objectType][objectIdentifier][0] ;
				storedInstancedObjects[objectType][objectIdentifier].RemoveAt (0);
				obj.transform.parent = null;
				obj.SetActive(true);
				// Remove the object from the timed removal list
				for(int i = 0; i < timedRemoveObjectList.Count; i++)
				{
					// Keeps Update from destroying an object that is back in use.
					if(timedRemoveObjectList[i].TimedObject.Equals(obj))
					{
						timedRemoveObjectList.RemoveAt(i);
						break;
					}
				}
			}
			else if( objectPrefabs.ContainsKey( objectType ) && objectPrefabs[objectType].ContainsKey(objectIdentifier) )
			{
				// Unity gives clones a suffixed name; renaming to the identifier lets StoreObject
				// and later GetObject calls find it under the same key.
				obj = Instantiate( objectPrefabs[objectType][objectIdentifier], Vector3.zero, Quaternion.identity ) as GameObject;
				obj.name = objectIdentifier;
			}
		}
		catch(System.Exception)
		{
			// Any exception is logged and obj is returned as it stood; the result is null when
			// neither a stored instance nor a prefab exists for the keys.
			Debug.LogError ("Error Spawning Object: " + objectIdentifier + "(" + objectType + ")");
		}
		return obj;
	}

	public void GetObjectAsync(string objectType, string objectIdentifier, System.Action<GameObject> asyncResult)
	{
		asyncGetCount +=  1;
		StartCoroutine( GetObjectAsyncCoroutine( objectType, objectIdentifier, asyncResult ) );
	}
	IEnumerator GetObjectAsyncCoroutine(string objectType, string objectIdentifier, System.Action<GameObject> asyncResult)
	{
		// The count is read when the coroutine starts, so requests 1 to 3 in a frame wait 0
		// frames, 4 to 7 wait 1 and 8 to 11 wait 2.
		int frameCount = Mathf.FloorToInt(asyncGetCount*0.25f); // Calculate Frame delay
		for(int i = 0; i < frameCount; i++)
		{
			yield return null;
		}
		if(asyncResult != null)
		{
			GameObject gobj = GetObject(objectType, objectIdentifier);
			if(gobj != null)
			{
				asyncResult(gobj);
			}
		}
	}


}
