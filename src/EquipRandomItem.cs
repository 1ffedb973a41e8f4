/*
 * On click, picks a random base item from the first database's list and equips it to the assigned
 * InvEquipment with a random quality and level.
 */
using System;
using UnityEngine;

/// <summary>
/// Example script showing how to equip a random item on click.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Random Item")]
public class EquipRandomItem : MonoBehaviour
{
    public InvEquipment equipment;

    void OnClick()
    {
        if (equipment == null) return;

        var list = InvDatabase.list[0].items;
        if (list.Count == 0) return;

        int maxQuality = 12;
        // The list index is passed to InvGameItem where EquipItems passes the item ID.
        var randomItemIndex = UnityEngine.Random.Range(0, list.Count);
        var randomItem = list[randomItemIndex];
        var inventoryItem = new InvGameItem(randomItemIndex, randomItem);

        inventoryItem.quality = (InvGameItem.Quality)UnityEngine.Random.Range(0, maxQuality);
        inventoryItem.itemLevel = NGUITools.RandomRange(randomItem.minItemLevel, randomItem.maxItemLevel);

        equipment.Equip(inventoryItem);
    }
}
