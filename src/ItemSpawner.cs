/*
 * Places the next item from ItemSpawnerManager as a child at this spawn point and returns it to
 * the manager when this point is disabled; gizmos mark the point in the editor.
 */
using UnityEngine;

public class ItemSpawner : AbstractSegmentObject
{
	private GameObject spawnedObject;
	public bool activeItems = true;

	public void SpawnItem() {
		if (ItemSpawnerManager.Instance == null) {
			return;
		}

        spawnedObject = ItemSpawnerManager.Instance.GetNextItem();
        if (spawnedObject == null) {
            return;
        }

        spawnedObject.transform.parent = transform;
		spawnedObject.transform.localPosition = Vector3.zero;
	}
	
    private void OnDisable() {
        // The parent check skips items that have since been reparented elsewhere.
        if (spawnedObject != null && spawnedObject.transform.parent == transform) {
            if (ItemSpawnerManager.Instance != null) {
        	    ItemSpawnerManager.Instance.UnspawnItem(spawnedObject, false);
            }
		}
	}

	private void OnDrawGizmos() {
		Gizmos.DrawCube(transform.position, Vector3.up*0.02f + Vector3.right*0.25f + Vector3.forward*0.25f);
		Gizmos.DrawWireSphere(transform.position + Vector3.up*0.25f, 0.25f);
	}
}
