/*
 * Groups UI elements by visibility ID so one call shows or hides all of them. Each UIVisibility
 * registers under its ID in Awake and unregisters on destroy. The manager is one instance, set in
 * its own Awake and kept across scene loads. It passes Show, Hide, FastShow and FastHide to every
 * element in a group, and each subclass decides what those calls do.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIVisibilityManager : MonoBehaviour 
{
	static
		UIVisibilityManager
			_instance
	;

	Dictionary<string, List<UIVisibility>>
		uiVisibilityDict = new Dictionary<string, List<UIVisibility>>()
	;

	public static UIVisibilityManager Instance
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
		uiVisibilityDict.Clear();
	}

	void Add(UIVisibility uiVisibility) {
		if (uiVisibility == null) {
			return;
		}

		if (!uiVisibilityDict.ContainsKey(uiVisibility.GetVisibilityID())) {
			uiVisibilityDict.Add(
				uiVisibility.GetVisibilityID(),
				new List<UIVisibility>()
			);
		}

		// There is no duplicate check, so an element added twice gets every call twice. Awake runs
		// once per component, so self-registration adds each element once.
		uiVisibilityDict[uiVisibility.GetVisibilityID()].Add(uiVisibility);
	}
	
	void Remove(UIVisibility uiVisibility) {
		if (uiVisibility == null || !uiVisibilityDict.ContainsKey(uiVisibility.GetVisibilityID())) {
			return;
		}
		uiVisibilityDict[uiVisibility.GetVisibilityID()].Remove(uiVisibility);
	}
	
	public void Show(string uiVisibilityID) {
		// An ID with no registered elements is ignored. A group emptied by Remove stays as an
		// empty list, which also does nothing.
		if (!uiVisibilityDict.ContainsKey(uiVisibilityID)) {
			return;
		}

		List<UIVisibility>
			uiVisibilityList = uiVisibilityDict[uiVisibilityID]
		;
		for (int i = 0 ; i < uiVisibilityList.Count ; i++) {
			uiVisibilityList[i].Show();
		}
	}

	public void Hide(string uiVisibilityID) {
		if (!uiVisibilityDict.ContainsKey(uiVisibilityID)) {
			return;
		}
		
		List<UIVisibility>
			uiVisibilityList = uiVisibilityDict[uiVisibilityID]
		;
		for (int i = 0 ; i < uiVisibilityList.Count ; i++) {
			uiVisibilityList[i].Hide();
		}
	}

	public void FastShow(string uiVisibilityID) {
		if (!uiVisibilityDict.ContainsKey(uiVisibilityID)) {
			return;
		}

		List<UIVisibility>
			uiVisibilityList = uiVisibilityDict[uiVisibilityID]
		;
		for (int i = 0 ; i < uiVisibilityList.Count ; i++) {
			uiVisibilityList[i].FastShow();
		}
	}

	public void FastHide(string uiVisibilityID) {
		if (!uiVisibilityDict.ContainsKey(uiVisibilityID)) {
			return;
		}

		List<UIVisibility>
			uiVisibilityList = uiVisibilityDict[uiVisibilityID]
		;
		for (int i = 0 ; i < uiVisibilityList.Count ; i++) {
			uiVisibilityList[i].FastHide();
		}
	}

	public abstract class UIVisibility : MonoBehaviour
	{
		[SerializeField]
		string visibilityID;

		protected virtual void Awake() {
			// The manager's Awake must already have run, for example with the manager in an
			// earlier scene. Awake order across objects is not fixed by default.
			UIVisibilityManager.Instance.Add(this);
		}

		protected virtual void OnDestroy() {
			if (UIVisibilityManager.Instance != null) {
				UIVisibilityManager.Instance.Remove(this);
			}
		}

		public string GetVisibilityID() {
			return visibilityID;
		}

		public abstract void Show();

		public abstract void Hide();

		public abstract void FastShow();

		public abstract void FastHide();
	}
}
