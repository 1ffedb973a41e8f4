/*
 * On Start, gives the object's InvEquipment, adding one if missing, an item for each ID in
 * itemIDs. Each item gets a random quality and a random level within its base item's range. The
 * component then destroys itself so this runs once.
 */
using System;
using UnityEngine;

/// <summary>
/// Attached to the player, will automatically equip specified items.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Items")]
public class EquipItems : MonoBehaviour
{
    public int[] itemIDs;

    void Start()
    {
        if (itemIDs != null && itemIDs.Length > 0)
        {
            InvEquipment eq = GetComponent<InvEquipment>();
            if (eq == null) eq = gameObject.AddComponent<InvEquipment>();

            // Random.Range with ints excludes the maximum, so the cast quality takes values 0 to
            // 11.
            int maxQuality = 12;

            for (int i = 0, imax = itemIDs.Length; i < imax; ++i)
            {
                int id = itemIDs[i];
                InvBaseItem baseItem = InvDatabase.FindByID(id);

                if (baseItem != null)
                {
                    InvGameItem item = new InvGameItem(id, baseItem);
                    item.quality = (InvGameItem.Quality)UnityEngine.Random.Range(0, maxQuality);
                    item.itemLevel = NGUITools.RandomRange(baseItem.minItemLevel, baseItem.maxItemLevel);
                    eq.Equip(item);
                }
                else
                {
                    Debug.LogWarning("Can't resolve the item ID of " + id);
                }
            }
        }
        // Runs even when itemIDs is null or empty, so the component is always removed after its
        // first Start.
        Destroy(this);
    }
}
