/*
 * Picks string IDs with odds proportional to their integer weights, using a running total that
 * AddItem recomputes. GetNextItem draws a number below that total, then walks the list,
 * subtracting each weight until the result goes negative.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Weighted randomizer.
/// </summary>
public class WeightedRandomizer
{
	private struct ItemData
    {
		public string id;
		public int weight;
	}
	
	private int totalWeight;
	private List<ItemData> itemDataList = new List<ItemData>();
    private int currentIndex = -1;
	
	public void AddItem(string id, int weight) 
	{
		itemDataList.Add(new ItemData() { id = id, weight = weight });
		UpdateTotalWeight();
	}
	
	private void UpdateTotalWeight()
	{
		totalWeight = 0;
		for (int i = 0; i < itemDataList.Count; i++)
        {
			totalWeight += itemDataList[i].weight;
		}
	}
	
	public string GetNextItem() 
	{
		// Example: weights 3 and 1 give a total of 4. Starting at index 0, a draw of 2 leaves
		// 2-3=-1 and picks the first item, while a draw of 3 leaves 0 and moves on to the second.
		int itemWeight = Mathf.FloorToInt (Random.value * totalWeight);
        int countNoWeight = 0;
        do
        {
            // The walk resumes after the last pick and wraps to 0, so the start point rotates
            // between calls. Each item still covers a slice equal to its weight.
            currentIndex++;
            if (currentIndex >= itemDataList.Count || currentIndex < 0)
            {
                currentIndex = 0;
            }

            // Zero-weight items are counted so that when every weight is zero, the loop ends after
            // one full lap instead of running forever.
            if (itemDataList[currentIndex].weight == 0)
            {
                countNoWeight++;
            }

            itemWeight -= itemDataList[currentIndex].weight;

        } while (itemWeight >= 0 && countNoWeight < itemDataList.Count);

		return itemDataList[currentIndex].id;
	}
}
