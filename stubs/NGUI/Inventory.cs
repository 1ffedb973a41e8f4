// Stand-in for NGUI's example inventory: InvBaseItem, InvGameItem, InvDatabase, InvEquipment and the UIItemSlot base.
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class InvBaseItem
{
	public enum Slot { None, Head, Body, Hands, Feet }

	public int id;
	public string name;
	public Slot slot = Slot.None;
	public int minItemLevel = 1;
	public int maxItemLevel = 50;
}

[Serializable]
public class InvGameItem
{
	public enum Quality { Q0, Q1, Q2, Q3, Q4, Q5, Q6, Q7, Q8, Q9, Q10, Q11 }

	[SerializeField] int mBaseItemID;
	public Quality quality;
	public int itemLevel = 1;
	[NonSerialized] InvBaseItem mBaseItem;

	InvGameItem() { }
	public InvGameItem(int id, InvBaseItem baseItem) { mBaseItemID = id; mBaseItem = baseItem; }

	public int baseItemID { get { return mBaseItemID; } }
	public InvBaseItem baseItem { get { return mBaseItem ?? (mBaseItem = InvDatabase.FindByID(mBaseItemID)); } }
}

// One database of items; every active one is in list.
public class InvDatabase : MonoBehaviour
{
	public List<InvBaseItem> items = new List<InvBaseItem>();

	public static InvDatabase[] list { get { return FindObjectsOfType<InvDatabase>(); } }

	public static InvBaseItem FindByID(int id)
	{
		foreach (var db in list)
			foreach (var item in db.items)
				if (item.id == id) return item;
		return null;
	}
}

// The items worn, one per slot.
public class InvEquipment : MonoBehaviour
{
	readonly InvGameItem[] mItems = new InvGameItem[Enum.GetValues(typeof(InvBaseItem.Slot)).Length];

	// Puts the item in the slot and returns what was there; an item made for another slot is refused (returned).
	public InvGameItem Replace(InvBaseItem.Slot slot, InvGameItem item)
	{
		var baseItem = item != null ? item.baseItem : null;
		if (slot == InvBaseItem.Slot.None)
		{
			if (item != null) Debug.LogWarning("Can't equip \"" + (baseItem != null ? baseItem.name : "?") + "\" because it doesn't specify an item slot");
			return item;
		}
		if (baseItem != null && baseItem.slot != slot) return item;
		var previous = mItems[(int)slot];
		mItems[(int)slot] = item;
		return previous;
	}

	// Wears the item in its own slot and returns the one it replaced.
	public InvGameItem Equip(InvGameItem item)
	{
		if (item == null) return null;
		if (item.baseItem == null) { Debug.LogWarning("Can't resolve the item ID of " + item.baseItemID); return item; }
		return Replace(item.baseItem.slot, item);
	}

	public InvGameItem GetItem(InvBaseItem.Slot slot)
	{
		int index = (int)slot;
		return index > 0 && index < mItems.Length ? mItems[index] : null;
	}
}

// A slot on screen showing an item. As in NGUI, a click picks its item up, and the next click on a slot puts the
// carried item down there (taking up whatever it held).
public abstract class UIItemSlot : MonoBehaviour
{
	static InvGameItem carried;

	protected abstract InvGameItem observedItem { get; }
	protected abstract InvGameItem Replace(InvGameItem item);

	void OnClick()
	{
		if (carried != null) OnDrop(null);
		else if (observedItem != null) carried = Replace(null);
	}

	void OnDrop(GameObject go) { carried = Replace(carried); }
}
