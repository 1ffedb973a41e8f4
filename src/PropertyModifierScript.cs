/*
 * Component form of the modifier registry. Awake registers every assigned behaviour that
 * implements IPropertyModifier under its class name, and Unity's Update drives all active
 * modifiers each frame unless paused. Modifiers end themselves by passing their own instance to
 * EndPropertyModifier, and can start others by name from inside an update, as DashModifier does
 * with BlinkModifier. Pausing and resuming call each active modifier's hook once and gate the
 * per-frame updates through isPaused.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class PropertyModifierScript : MonoBehaviour {
	/// <summary>
	/// Assigned in the inspector; entries that do not implement IPropertyModifier are skipped in
	/// Awake.
	/// </summary>
	public MonoBehaviour[] propertyModifiers;
	private Dictionary<string, IPropertyModifier> propertyModifierList = new Dictionary<string, IPropertyModifier>();
	private List<IPropertyModifier> activeModifierList;
	private bool isPaused;

	private void Awake() {
		for(int i = 0; i < propertyModifiers.Length; ++i) {
			if(propertyModifiers[i] is IPropertyModifier) {
				// The registration key is the runtime class name, such as "BlinkModifier", so two
				// entries of the same class would make Add throw.
				AddPropertyModifier(propertyModifiers[i].GetType().Name, propertyModifiers[i] as IPropertyModifier);
			}
		}
	}

	private void Update() {
		// While paused, no UpdateModifier calls happen, so every countdown freezes.
		if(!isPaused) {
			UpdatePropertyModifier();
		}
	}

	public void AddPropertyModifier(string propertyModifierName, IPropertyModifier propertyModifier) {
		if(propertyModifierList == null) {
			propertyModifierList = new Dictionary<string, IPropertyModifier>();
		}
		
		propertyModifierList.Add(propertyModifierName, propertyModifier);
	}
	
	public void StartPropertyModifier(string propertyModifierName) {
		if(activeModifierList == null) {
			activeModifierList = new List<IPropertyModifier>();
		}
		
		if(propertyModifierList.ContainsKey(propertyModifierName)
		   && !activeModifierList.Contains(propertyModifierList[propertyModifierName])) {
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

	public void PauseModifiers() {
		// The isPaused guard keeps repeated calls from pausing twice. If nothing has been started
		// yet the flag stays false.
		if(!isPaused && activeModifierList != null) {
			isPaused = true;

			for(int i = 0; i < activeModifierList.Count; ++i) {
				activeModifierList[i].PauseModifier();
			}
		}
	}

	public void UnpaseModifiers() {
		// Modifiers started while paused never received PauseModifier, but they still get
		// UnpaseModifier here.
		if(isPaused && activeModifierList != null) {
			isPaused = false;
			
			for(int i = 0; i < activeModifierList.Count; ++i) {
				activeModifierList[i].UnpaseModifier();
			}
		}
	}

	public bool HasPropertyModifier(string propertyModifierName) {
		return activeModifierList != null
			&& propertyModifierList.ContainsKey(propertyModifierName)
				&& activeModifierList.Contains(propertyModifierList[propertyModifierName]);
	}

	private void UpdatePropertyModifier() {
		if(activeModifierList == null) {
			return;
		}
		
		// Count is re-read each pass because modifiers may end themselves or start others inside
		// UpdateModifier.
		for(int i = 0; i < activeModifierList.Count; ++i) {
			activeModifierList[i].UpdateModifier();
		}
	}

	public void ClearPropertyModifiers() {
		if(activeModifierList == null) {
			return;
		}
		
		// Ends modifiers in the order they were started.
		while(activeModifierList.Count > 0) {
			activeModifierList[0].EndModifier();
			activeModifierList.RemoveAt(0);
		}
	}

	/// <summary>
	/// Returns active class names in start order. The array is empty if every modifier has ended,
	/// and the method returns null if none was ever started.
	/// </summary>
	public string[] GetActiveModifiers() {
		List<string> names = null;

		if(activeModifierList != null) {
			names = new List<string>();
			for(int i = 0; i < activeModifierList.Count; ++i) {
				names.Add(activeModifierList[i].GetType().Name);
			}
			
			return names.ToArray();
		}

		return null;
	}
}
