/*
 * Keeps a registry of modifiers by name plus the list of those currently active. It is a plain
 * object, so its owner must call UpdatePropertyModifier every frame. Starting runs a registered
 * modifier's StartModifier and adds it to the active list; ending by name or instance runs
 * EndModifier and removes it. Already-active modifiers are ignored on start, and unknown names are
 * skipped.
 */
using UnityEngine;
using System.Collections.Generic;

public class PropertyModifierManager {
	private Dictionary<string, IPropertyModifier> propertyModifierList;
	private List<IPropertyModifier> activeModifierList;
	
	public void AddPropertyModifier(string propertyModifierName, IPropertyModifier propertyModifier) {
		if(propertyModifierList == null) {
			propertyModifierList = new Dictionary<string, IPropertyModifier>();
		}

		// Dictionary.Add throws ArgumentException if the name is already registered.
		propertyModifierList.Add(propertyModifierName, propertyModifier);
	}

	public void StartPropertyModifier(string propertyModifierName) {
		if(activeModifierList == null) {
			activeModifierList = new List<IPropertyModifier>();
		}

		// AddPropertyModifier must have run at least once before this, because the dictionary is
		// created only there.
		if(propertyModifierList.ContainsKey(propertyModifierName)
		   && !activeModifierList.Contains(propertyModifierList[propertyModifierName])) {
			// StartModifier runs before the add, so a modifier whose start throws is never left in
			// the active list.
			propertyModifierList[propertyModifierName].StartModifier();
			activeModifierList.Add(propertyModifierList[propertyModifierName]);
		}
	}

	public void EndPropertyModifier(string propertyModifierName) {
		if(activeModifierList != null) {
			if(propertyModifierList.ContainsKey(propertyModifierName)
			   && activeModifierList.Contains(propertyModifierList[propertyModifierName])) {
				propertyModifierList[propertyModifierName].EndModifier();
				activeModifierList.Remove(propertyModifierList[propertyModifierName]);
			}
		}
	}

	public void EndPropertyModifier(IPropertyModifier propertyModifier) {
		if(activeModifierList != null) {
			if(activeModifierList.Contains(propertyModifier)) {
				propertyModifier.EndModifier();
				activeModifierList.Remove(propertyModifier);
			}
		}
	}

	/// <summary>
	/// True only when the name is registered and that instance is currently active.
	/// </summary>
	public bool HasPropertyModifier(string propertyModifierName) {
		return activeModifierList != null
			&& propertyModifierList.ContainsKey(propertyModifierName)
				&& activeModifierList.Contains(propertyModifierList[propertyModifierName]);
	}

	public void UpdatePropertyModifier() {
		if(activeModifierList == null) {
			return;
		}

		// Count is read on every pass. A modifier started during the loop is appended and updated
		// this frame; one that removes itself shifts the next entry into its index, and that entry
		// waits until the next call.
		for(int i = 0; i < activeModifierList.Count; ++i) {
			activeModifierList[i].UpdateModifier();
		}
	}

	public void ClearPropertyModifiers() {
		if(activeModifierList == null) {
			return;
		}

		// Removing from the front after each EndModifier ends modifiers in the order they were
		// started.
		while(activeModifierList.Count > 0) {
			activeModifierList[0].EndModifier();
			activeModifierList.RemoveAt(0);
		}
	}
}
