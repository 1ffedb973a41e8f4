/*
 * Lays pooled coins along a path that starts at this object's position and runs through linePoint,
 * in local space, in order. GetCoinPositions samples that path every distancePerCoin by walking
 * segment lengths, SpawnCoins fetches and parents one coin per position, and OnDisable returns
 * coins still parented here to the pool.
 */
using UnityEngine;
using System.Collections.Generic;

public class CoinLinePopulator : AbstractSegmentObject {
	
	[SerializeField]
	private float distancePerCoin = 0.25f;
	
	public Vector3[] linePoint = new Vector3[]{};
	public bool activeCoins = false;
	private List<GameObject> coinList = new List<GameObject>();
	
	public void SpawnCoins() {
		Vector3[] coinPositions = GetCoinPositions();
		
		for(int i=0;i<coinPositions.Length;i++) {
			try {
				// A null result throws on the next line and the catch skips that coin.
				GameObject obj  = ObjectInstanceManager.Instance.GetObject("POWER_UPS", "Coin");
				obj.transform.parent = transform;
				obj.transform.position = coinPositions[i];
				obj.transform.rotation = Quaternion.identity;
				coinList.Add(obj);
			}
			catch(System.Exception)
			{
				// Skip the coin in an error
			}
		}
	}
	
	void OnDisable() {
		while(coinList.Count > 0) {
			// Coins now under another parent are dropped from the list without being stored.
			if(coinList[0] != null && ObjectInstanceManager.Instance != null && coinList[0].transform.parent == this.transform)
				ObjectInstanceManager.Instance.StoreObject("POWER_UPS", coinList[0]);
			coinList.RemoveAt(0);
		}
	}
	
	public Vector3[] GetCoinPositions() {
		List<Vector3> coinPositionList = new List<Vector3>();
		
		Vector3 upOffset = Vector3.up * 0.05f;
		
		if(linePoint.Length == 0) {
			Vector3 coinPosition = transform.position + upOffset;
			coinPositionList.Add(coinPosition);
		} else {
			float totalDistance = GetTotalDistance();
			float currentDistance = 0f;
			// The path end is never sampled: a total of 1.0 at 0.25 spacing gives coins at 0,
			// 0.25, 0.5 and 0.75.
			while(totalDistance > currentDistance) {
				Vector3 coinPosition = GetPositionFromDistanceTraveled (currentDistance) + upOffset;
				coinPositionList.Add (coinPosition);
				currentDistance += distancePerCoin;
			}
		}
		
		return coinPositionList.ToArray();
	}
	
	
	/// <summary>
	/// Sum of world-space lengths from the pivot to the first point and then from each point to the
	/// next.
	/// </summary>
	private float GetTotalDistance() {
		float distance = 0f;
		for(int i =0;i<linePoint.Length;i++) {
			if(i == 0) {
				distance += Vector3.Distance(transform.position, transform.TransformPoint(linePoint[i]));
			} else {
				distance += Vector3.Distance(transform.TransformPoint(linePoint[i-1]), transform.TransformPoint(linePoint[i]));
			}
		}
		return distance;
	}
	
	
	private Vector3 GetPositionFromDistanceTraveled(float distanceTraveled) {
		if(distanceTraveled > GetTotalDistance()) {
			throw new System.Exception("Distance travelled exceeded.");
		}
		
		float currentDistance = 0f;
		int index = -1;
		float lastDistance = 0f;
		if(distanceTraveled == 0f) {
			index = 0;
			lastDistance =  Vector3.Distance(transform.position, transform.TransformPoint(linePoint[index]));
		} else {
			// Adds whole segment lengths until the running total reaches the target, leaving index
			// on the segment that contains it.
			while(currentDistance < distanceTraveled) {
				index++;
				if(index == 0) {
					lastDistance = Vector3.Distance(transform.position, transform.TransformPoint(linePoint[index]));
				}
				else {
					lastDistance = Vector3.Distance(transform.TransformPoint(linePoint[index-1]), transform.TransformPoint(linePoint[index]));
				}
				currentDistance += lastDistance;
			}
		}
		
		// The overshoot past the target sets the lerp factor 1 - overshoot/length; with segments
		// of 1 and 2 and a distance of 1.5 the overshoot is 1.5, so the point lies a quarter of
		// the way along the second segment.
		float differance = currentDistance - distanceTraveled;
		Vector3 pos = Vector3.zero;
		if(distanceTraveled == 0f) {
			pos = transform.position;
		} else if(index == 0) {
			pos = Vector3.Lerp(transform.position, transform.TransformPoint(linePoint[index]), 1-differance / lastDistance);
		}else {
			pos = Vector3.Lerp(transform.TransformPoint (linePoint[index-1]), transform.TransformPoint (linePoint[index]), 1-differance / lastDistance);
		}
		
		return pos;
	}
	
	void OnDrawGizmos() {
		Gizmos.DrawCube(transform.position, Vector3.up*0.02f + Vector3.right * 0.25f + Vector3.forward*0.25f);
	}
}
