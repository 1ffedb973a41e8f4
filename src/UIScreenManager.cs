/*
 * Screen navigation. Each UIScreen registers by name in Start and shows or hides itself according
 * to its first-screen flag. activeScreens lists shown screens with the newest first, and
 * screenStacks is a back history of names, also newest first. Showing a non-modal screen hides all
 * active ones, and a root screen clears the history. Escape or Back asks the newest active screen
 * to handle back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIScreenManager : MonoBehaviour
{
	static
		UIScreenManager
			_instance
	;
	
	Dictionary<string, UIScreen>
		uiScreenList = new Dictionary<string, UIScreen>()
	;
	
	List<UIScreen>
		activeScreens = new List<UIScreen>()
	;

	List<string>
		screenStacks = new List<string>()
	;
	
	bool
		isBackAllowed = true
	;

	public static UIScreenManager Instance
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
		activeScreens.Clear();
		screenStacks.Clear();
		uiScreenList.Clear();
	}

	void Update() {
		// GetKey stays true while the key is held, so the 0.75-second lockout stops a held Escape
		// from going back every frame.
		if (Input.GetKey(KeyCode.Escape) && isBackAllowed) {
			StartCoroutine(BackCoroutine());
		}
	}

	IEnumerator BackCoroutine() {
		isBackAllowed = false;
		Back();
		yield return new WaitForSeconds(0.75f);
		isBackAllowed = true;
	}

	void Add(UIScreen uiScreen) {
		// Dictionary.Add throws on a duplicate key, so every screen needs a distinct screenName.
		uiScreenList.Add(
			uiScreen.GetScreenName(),
			uiScreen
		);
	}
	
	void Remove(UIScreen uiScreen) {
		uiScreenList.Remove(
			uiScreen.GetScreenName()
		);
	}
	
	public UIScreen Get(string screenName) {
		if (!uiScreenList.ContainsKey(screenName)) {
			return null;
		}
		return uiScreenList[screenName];
	}
	
	public T Get<T>(string screenName) where T : UIScreen {
		if (!uiScreenList.ContainsKey(screenName)) {
			return null;
		}
		return uiScreenList[screenName] as T;
	}
	
	public void Show(string screenName) {
		// Skips unknown or already active screens, then goes through the screen's virtual Show so
		// overrides can wrap the default.
		if (!uiScreenList.ContainsKey(screenName) || activeScreens.Contains(uiScreenList[screenName])) {
			return;
		}
		
		uiScreenList[screenName].Show();
	}
	
	void ShowHidden(string screenName) {
		if (!uiScreenList.ContainsKey(screenName) || activeScreens.Contains(uiScreenList[screenName])) {
			return;
		}
		
		// ClearScreen runs before the insert, so the new screen is not among those hidden.
		if (!uiScreenList[screenName].IsModal()) {
			ClearScreen();
		}
		activeScreens.Insert(0, uiScreenList[screenName]);
		
		if (uiScreenList[screenName].IsRootScreen()) {
			ClearStacks();
		}
		
		// Moving the name to the front keeps one history entry per screen; e.g. history [B, A]
		// with A shown becomes [A, B].
		if (screenStacks.Contains(screenName)) {
			screenStacks.Remove(screenName);
		}
		screenStacks.Insert(0, screenName);
		
		uiScreenList[screenName].gameObject.SetActive(true);
	}
	
	public void Hide(string screenName) {
		if (!uiScreenList.ContainsKey(screenName)) {
			return;
		}
		
		StartCoroutine(
			DelayHide(uiScreenList[screenName])
		);
		activeScreens.Remove(uiScreenList[screenName]);
	}

	IEnumerator DelayHide(UIScreen uiScreen) {
		yield return null;
		uiScreen.gameObject.SetActive(false);
	}
	
	public void Back() {
		if (activeScreens.Count > 0) {
			activeScreens[0].OnBack();
		}
	}
	
	void BackHidden() {
		// Needs at least two entries. It hides the top screen, drops it and shows the new top,
		// e.g. [C, B, A] becomes [B, A] with B shown.
		if (screenStacks.Count > 1) {
			Hide(screenStacks[0]);
			screenStacks.RemoveAt(0);
			Show(screenStacks[0]);
		}
	}
	
	public void ClearStacks() {
		screenStacks.Clear();
	}
	
	void ClearScreen() {
		// Each screen's Hide must remove it from activeScreens, or this loop never ends.
		while (activeScreens.Count > 0) {
			activeScreens[0].Hide();
		}
	}

	public abstract class UIScreen : MonoBehaviour
	{
		[SerializeField]
		string
			screenName
		;
		[SerializeField]
		bool
			isModal
		;
		[SerializeField]
		bool
			isFirstScreen
		;
		[SerializeField]
		bool
			isRootScreen
		;
		protected virtual void Start() {
			UIScreenManager.Instance.Add(this);
			if (isFirstScreen) {
				UIScreenManager.Instance.Show(screenName);
			} else {
				UIScreenManager.Instance.Hide(screenName);
			}
		}
		
		protected virtual void OnDestroy() {
			if (UIScreenManager.Instance != null) {
				UIScreenManager.Instance.Remove(this);
			}
		}
		
		public virtual void Show() {
			if (UIScreenManager.Instance != null) {
				UIScreenManager.Instance.ShowHidden(screenName);
			}
		}

		public virtual void Hide() {
			if (UIScreenManager.Instance != null) {
				UIScreenManager.Instance.Hide(screenName);
			}
		}

		public virtual void OnBack() {
			if (UIScreenManager.Instance != null) {
				UIScreenManager.Instance.BackHidden();
			}
		}
		
		public string GetScreenName() {
			return screenName;
		}
		
		public bool IsModal() {
			return isModal;
		}
		
		public bool IsRootScreen() {
			return isRootScreen;
		}
	}
}
