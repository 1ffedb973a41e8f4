using System.Collections.Generic;
using UnityEngine;

public class ItemSpawnerManager : MonoBehaviour {
    private static ItemSpawnerManager _instance;
    [SerializeField]
    private ItemData[] itemList;
    [SerializeField]
    private float[] chancePerUpgrade;
    private WeightedRandomizer itemRandomizer;
    private Dictionary <string, ItemData> itemDataDict;
    private List <GameObject> itemSpawnedList;
    private bool spawnItemAllowed;
    public static ItemSpawnerManager Instance {
        get { return _instance; }
    }
    private void Awake() {
        _instance = this;
        spawnItemAllowed = true;
        itemSpawnedList = new List <GameObject>();
        itemRandomizer = new WeightedRandomizer();
        itemDataDict = new Dictionary <string, ItemData>();
        for (int i = 0; i < itemList.Length; i++) {
            // Every entry starts unspawned, so each can be picked on the first roll.
            itemList[i].IsSpawned = false;
            itemRandomizer.AddItem(itemList[i].name, itemList[i].weight);
            // Names act as keys for both the randomizer and this lookup, so two entries with the
            // same name make Add throw here.
            itemDataDict.Add(itemList[i].name, itemList[i]);
        }
    }
    private void OnDestroy() {
        _instance = null;
    }
    public GameObject GetNextItem() {
        if (ObjectInstanceManager.Instance == null ||
                itemList.Length == 0 || spawnItemAllowed == false) {
            return null;
        }
        var selectedItem = itemRandomizer.GetNextItem();
        Debug.Log("Spawning Item: " + selectedItem);
        // An item already marked spawned yields null until UnspawnItem or UnspawnPickedUpItem
        // clears its flag, so at most one copy of each named item is out at a time.
        if (itemDataDict[selectedItem].IsSpawned == true) {
            return null;
        }
        // Upgrade-affected items pass a second roll: with a chance of 0.5 at the current upgrade
        // level, a draw in [0, 1] lets about half of them through.
        if (itemDataDict[selectedItem].isUpgradeAffected == false ||
                Random.Range(0f, 1f) <= chancePerUpgrade[GameData.Instance.ItemSpawnRateUpgrade]) {
            var newItem = ObjectInstanceManager.Instance.GetObject("POWER_UPS", selectedItem);
            if (newItem != null) {
                itemSpawnedList.Add(newItem);
            }
            // An entry named "null" is never flagged, so it can be picked again on every call.
            if (selectedItem != "null") {
                itemDataDict[selectedItem].IsSpawned = true;
            }
            Debug.Log("Spawned Item: " + selectedItem);
            return newItem;
        }
        return null;
    }
    public void UnspawnItem(GameObject item, bool isPickedUp) {
        if (item == null) {
            return;
        }
        // The object goes back to the pool before its flag is touched.
        ObjectInstanceManager.Instance.StoreObject("POWER_UPS", item, 1);
        itemSpawnedList.Remove(item);
        if (isPickedUp == false) {
            // Picked-up items stay flagged until UnspawnPickedUpItem clears them; the GameObject's
            // name must match an ItemData name to be found here.
            itemDataDict[item.name].IsSpawned = false;
        }
    }
    public void UnspawnPickedUpItem(string powerUpName) {
        if (itemDataDict.ContainsKey(powerUpName) == false) {
            return;
        }
        itemDataDict[powerUpName].IsSpawned = false;
    }
    [System.Serializable]
    public class ItemData {
        public string name;
        public int weight;
        public bool isUpgradeAffected;
        public bool IsSpawned { get; set; }
    }
    /// <summary>
    /// Already spawned items are left alone; only GetNextItem returns null while this is off.
    /// </summary>
    public void DisableSpawnItem() {
        spawnItemAllowed = false;
    }
    public void EnableSpawnItems() {
        spawnItemAllowed = true;
    }
}
