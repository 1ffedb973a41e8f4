/*
 * Backs the pause menu. Enabling it pauses the gameplay state machine and makes the back button
 * resume. Its buttons resume, go to the main menu after an interstitial, restart, or open
 * settings. Exceptions when no game session exists are logged and skipped.
 */
using UnityEngine;

public class UIPausedScreen : UIScreen {

	UIInGame ingameScreen;

	private UIInGame InGameScreen{
		get{
			if(ingameScreen == null){
				ingameScreen = (UIInGame) FindObjectOfType(typeof(UIInGame));
			}
			return ingameScreen;
		}
	}
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void ReturnToGame()
	{
		Debug.Log("ReturnToGame()!");
		try
		{
			if(GameplayManager.Instance.StateMachine.CurrentState.Equals(GameplayStateMachine.GameState.Pause))
			{
				GameplayManager.Instance.StateMachine.ResumeGame();
			}	
		}
		catch(System.Exception)
		{
			Debug.Log("No game in session.");
		}

		StMan.ClosePauseMenu();
	}
	
	public void ReturnToMainMenu()
	{
		Debug.Log("ReturnToMainMenu()!");
		StMan.ClosePauseMenu();

		ChartboostHandler.showInterstitial(delegate(){
			StMan.GoToMainMenu();
		});
							
	}
	
	public void RestartGame()
	{
		Debug.Log("RestartGame()");
		StMan.ClosePauseMenu();
		// Every fifth restart shows an interstitial first and runs the restart in its callback,
		// resetting restartCount to 1; other restarts happen at once and increment the count.
		if (GameplayManager.Instance.restartCount == 5) 
		{
			ChartboostHandler.showInterstitial (delegate() {
				InGameScreen.gameObject.SetActive(false);
				InGameScreen.gameObject.SetActive(true);			
				ReturnToGame();
				GameplayManager.Instance.StateMachine.RestartGame();
			});
			//reset counter
			GameplayManager.Instance.restartCount = 1;					
		}
		else
		{
			// Turning the in-game screen off and on reruns its OnDisable and OnEnable, which
			// resets boost flags, labels and the back action before the restart.
			InGameScreen.gameObject.SetActive(false);
			InGameScreen.gameObject.SetActive(true);			
			ReturnToGame();
			GameplayManager.Instance.StateMachine.RestartGame();
												
			GameplayManager.Instance.restartCount ++;
		}		
		
	}

	void OnEnable()
	{
		BackButtonActionManager.Instance.RegisterBackAction(ReturnToGame);
		try
		{
			GameplayManager.Instance.StateMachine.PauseGame();
		}
		catch(System.Exception)
		{
			Debug.Log("No game in session.");
		
		}
	}

	void OnDisable()
	{
		if(BackButtonActionManager.Instance != null)
		{
			BackButtonActionManager.Instance.PopAction(ReturnToGame);
		}
	}
	public void BringUpSettings(){
		StMan.BringUpSettings();
	}
}
