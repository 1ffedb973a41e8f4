/*
 * Binds named string values to UI elements. UIData components register under their data name, and
 * ChangeValue stores a value and pushes it to every element registered with that name. One
 * instance, set in Awake and kept across scene loads, is the registry. Elements read the stored
 * value on Awake and again on each enable, so a value set before an element exists still reaches
 * it.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIDataManager : MonoBehaviour
{
	static
		UIDataManager
			_instance
	;
	
	Dictionary<string, List<UIData>>
		uiDataList = new Dictionary<string, List<UIData>>()
	;
	Dictionary<string, string>
		uiDataDataList = new Dictionary<string, string>()
	;

	public static UIDataManager Instance
	{
		get
		{
			return _instance;
		}
	}

	void Awake() {
		_instance = this;
		DontDestroyOnLoad(gameObject);
	}

	void OnDestroy() {
		_instance = null;
		uiDataList.Clear();
	}

	void Add(UIData uiData) {
		if (!uiDataList.ContainsKey(uiData.GetDataName())) {
			uiDataList.Add(
				uiData.GetDataName(),
				new List<UIData>()
			);
		}
		if (!uiDataDataList.ContainsKey(uiData.GetDataName())) {
			uiDataDataList.Add(
				uiData.GetDataName(),
				string.Empty
			);
		}
		
		if (!uiDataList[uiData.GetDataName()].Contains(uiData)) {
			uiDataList[uiData.GetDataName()].Add(uiData);
		}
	}
	
	void Remove(UIData uiData) {
		if (!uiDataList.ContainsKey(uiData.GetDataName())) {
			return;
		}
		uiDataList[uiData.GetDataName()].Remove(uiData);
	}
	
	string GetData(string dataName) {
		if (!uiDataDataList.ContainsKey(dataName)) {
			return string.Empty;
		}
		return uiDataDataList[dataName];
	}
	
	// Use this to change a Data
	public void ChangeValue(string dataName, string value) {
		// An unknown name is stored even with no listeners yet, so elements created later read it
		// in Awake.
		if (!uiDataDataList.ContainsKey(dataName)) {
			uiDataDataList.Add(
				dataName,
				value
			);
		}
		uiDataDataList[dataName] = value;

		if (uiDataList.ContainsKey(dataName)) {
			List<UIData>
				uiData = uiDataList[dataName]
			;
			for (int i = 0 ; i < uiData.Count ; i++) {
				uiData[i].ChangeValue(value);
			}
		}
	}

	public abstract class UIData : MonoBehaviour
	{
		[SerializeField]
		string dataName;

		protected virtual void Awake() {
			// Needs the manager's Awake to have run already, since Instance is otherwise null. Add
			// creates an empty stored value for a name that was never set.
			UIDataManager.Instance.Add(this);
			
			ChangeValue(
				UIDataManager.Instance.GetData(dataName)
			);
		}
		
		protected virtual void OnEnable() {
			if (UIDataManager.Instance != null) {
				ChangeValue(
					UIDataManager.Instance.GetData(dataName)
				);
			}
		}
		
		protected virtual void OnDestroy() {
			if (UIDataManager.Instance != null) {
				UIDataManager.Instance.Remove(this);
			}
		}

		public string GetDataName() {
			return dataName;
		}
		
		public abstract void ChangeValue(string value);
	}
}
