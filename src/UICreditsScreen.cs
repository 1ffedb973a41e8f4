using UnityEngine;

public class UICreditsScreen : UIScreen {


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnEnable()
	{
		BackButtonActionManager.Instance.RegisterBackAction(GoBack);
	}

	void OnDisable()
	{
		if(BackButtonActionManager.Instance != null)
		{
			BackButtonActionManager.Instance.PopAction(GoBack);
		}
	}

	#region screen buttons
		public void GoBack()
		{
			StMan.HideCreditsScreen();
		}
	#endregion

}
