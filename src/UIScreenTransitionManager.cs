/*
 * Switches the front end between top-level screens and overlays by toggling GameObjects.
 * currentSceneObject tracks the one main screen, while pop-ups such as pause, revive, results,
 * coins, credits and the blocker are turned on over it without changing it. Main screen changes
 * set nameOfScreenToLoad and then call ActivateNewSceneObject. Menu and shop switch at once, but
 * StartGameSession begins a timed load that Update completes after at least half a second by
 * loading the play scene additively. The loading screen stays up, and isLoading stays true, until
 * TellMeBabyThatImDoneLoading is called.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System.Collections.Generic;

public class UIScreenTransitionManager : MonoBehaviour
{
	[SerializeField]
	private GameObject currentSceneObject;

	[SerializeField]
	public GameObject mainMenuObject;
	[SerializeField]
	public GameObject shoppingScreen;
	[SerializeField]
	public GameObject loadingScreen;
	[SerializeField]
	public GameObject settingsScreen;
	[SerializeField]
	public GameObject pausedScreen;
	[SerializeField]
	public GameObject reviveScreen;
	[SerializeField]
	public GameObject resultsScreen;
	[SerializeField]
	public GameObject purchaseCoinsScreen;
	[SerializeField]
	public GameObject creditsScreen;
	[SerializeField]
	public GameObject globePopUpScreen;
    [SerializeField]
    public GameObject screenBlocker;
    [SerializeField]
    public GameObject coinOppsScreen;
    [SerializeField]
    public GameObject tutorialMessage;
    [SerializeField]
    public GameObject errorMessage;

    private float timer;
    private string nameOfScreenToLoad;
    private GameObject screenToLoad;
    private bool isLoading;
    private bool loadingActionPerformed;
    private bool segmentPreloadDone;
    /// <summary>
    /// On the loading frames that follow the preload step of a play-scene load, every object in
    /// this list is destroyed and the list is cleared.
    /// </summary>
    private List<GameObject> preloadedObjectList = new List<GameObject>();

	void Start ()
	{
		currentSceneObject = mainMenuObject;
		// HideAll hides every screen field except errorMessage, so that object keeps whatever
		// state the scene gave it.
		HideAll();
		currentSceneObject.SetActive(true);
	}
	
	void HideAll()
	{
		mainMenuObject.SetActive(false);
		shoppingScreen.SetActive(false);
		loadingScreen.SetActive(false);
		settingsScreen.SetActive(false);
		pausedScreen.SetActive(false);
		reviveScreen.SetActive(false);
		resultsScreen.SetActive(false);
		purchaseCoinsScreen.SetActive(false);
        creditsScreen.SetActive(false);
		globePopUpScreen.SetActive(false);
        screenBlocker.SetActive(false);
        coinOppsScreen.SetActive(false);
        tutorialMessage.SetActive(false);
	}

	void Update ()
	{
		// The timer only grows while it is at or below this value. At 60 fps, with a deltaTime of
		// about 0.0167, it passes 0.5 after roughly 30 frames, and the activation check below then
		// fires once.
		float loadingMinimumTime = .5f;

        // Trace of a play-scene load: on the first frame the timer is 0, so this is skipped and
        // the timer grows. On the next frame the timer is above 0.001, so the preload flag is set
        // and the early return skips that frame's timer step.
        if (isLoading && nameOfScreenToLoad == "SameGame" && !segmentPreloadDone && timer > 0.001)
		{
            Debug.Log("Preload!");
            segmentPreloadDone = true;
            return;
		}

		if (isLoading && timer <= loadingMinimumTime)
		{
			timer += Time.deltaTime;
		}

        // This runs on every loading frame after the preload until ActivateNewSceneObject clears
        // nameOfScreenToLoad. Later passes find the list already empty.
        if (isLoading && nameOfScreenToLoad == "SameGame" && segmentPreloadDone)
        {
            foreach (GameObject obj in preloadedObjectList)
            {
                GameObject.Destroy(obj);
            }
            preloadedObjectList.Clear();

            Debug.Log("Un-Preload!");
        }

		// loadingActionPerformed makes activation happen once per BeginLoading, even though
		// isLoading stays true until the external done call.
		if (isLoading && !loadingActionPerformed && timer >= loadingMinimumTime)
		{
			ActivateNewSceneObject();
			loadingActionPerformed = true;
		}
	}

    void ActivateNewSceneObject()
	{
        Debug.Log("Moving from: " + currentSceneObject.name);
		// The main menu goes through HideAll, which also closes overlays. The shop hides only the
		// current screen, so open overlays stay visible. For the play scene, currentSceneObject
		// still refers to the screen just hidden. The default case, for example an empty name,
		// re-shows the current screen.
		switch (nameOfScreenToLoad)
		{
    		case "main_menu":
    			HideAll();
    			currentSceneObject = mainMenuObject;
				currentSceneObject.SetActive(true);
    			break;
			case "shopping_screen":
				currentSceneObject.SetActive(false);
    			currentSceneObject = shoppingScreen;
				currentSceneObject.SetActive(true);
    			break;
			case "SameGame":
				currentSceneObject.SetActive(false);
				Application.LoadLevelAdditive("SameGame");
    			break;

			default: 
				currentSceneObject.SetActive(true);
    			break;
		}
		// Clearing the name stops Update's play-scene checks from matching again.
		nameOfScreenToLoad = string.Empty;
	}

    void BeginLoading()
	{
		// StartGameSession sets the screen name after this in the same call, so Update never sees
		// a reset timer together with a stale name.
		timer = 0;
		isLoading = true;
		loadingActionPerformed = false;
        segmentPreloadDone = false;
	}

    public void TellMeBabyThatImDoneLoading()
	{
		isLoading = false;
		HideLoadingScreen();
	}

    void ShowLoadingScreen()
	{
		loadingScreen.SetActive(true);
	}

    void HideLoadingScreen()
	{
		loadingScreen.SetActive(false);
	}

    public void StartGameSession()
	{
        BeginLoading();
        ShowLoadingScreen();
        nameOfScreenToLoad = "SameGame";
	}

	public void GoToShoppingScreen()
	{
        nameOfScreenToLoad = "shopping_screen";
        // The shop and main menu switch at once, without the timer or the loading screen.
        ActivateNewSceneObject();
    }

	public void DeleteGameSession()
	{
		try
		{
	        GameObject gameManager = GameObject.Find("GameManager");
	        if (gameManager != null)
	        {
	        	// GameObject.Find only returns active objects. DestroyImmediate removes the object
	        	// at once instead of at the end of the frame, so it is gone before the menu is
	        	// activated.
	        	DestroyImmediate(gameManager);
	        }
		}
		catch (System.Exception)
		{
			Debug.Log("Exception when deleting game session.");
		}
	}

	public void GoToMainMenu()
	{
		DeleteGameSession();
		
		nameOfScreenToLoad = "main_menu";
		ActivateNewSceneObject();
	}

	public void BringUpCreditsScreen()
	{
        creditsScreen.SetActive(true);
	}

	public void HideCreditsScreen()
	{
        creditsScreen.SetActive(false);
	}

	public void BringUpPurchaseCoinsScreen()
	{
        purchaseCoinsScreen.SetActive(true);
	}

	public void HidePurchaseCoinsScreen()
	{
        purchaseCoinsScreen.SetActive(false);

	}
    public void BringUpCoinOpportunitiesScreen()
    {
        coinOppsScreen.SetActive(true);
    }

    public void HideCoinOpportunitiesScreen()
    {
        coinOppsScreen.SetActive(false);

    }
    public void BringUpSettings()
	{
		// This hides every screen, including the current one, but does not change
		// currentSceneObject. CloseSettings only hides settings, so no screen reappears until
		// another transition runs.
		HideAll ();
		settingsScreen.SetActive(true);
	}

	public void CloseSettings()
	{
		settingsScreen.SetActive(false);
	}

	public void BringUpPauseMenu()
	{
		pausedScreen.SetActive(true);
	}

	public void ClosePauseMenu()
	{
		pausedScreen.SetActive(false);
	}

	public void BringUpReviveScreen()
	{
		reviveScreen.SetActive(true);
	}

	public void CloseReviveScreen()
	{
		reviveScreen.SetActive(false);
	}

	public void BringUpResultsScreen()
	{
		// The revive screen is closed first so the two never show together.
		CloseReviveScreen();
		resultsScreen.SetActive(true);
	}

    public void CloseResultsScreen()
	{
		resultsScreen.SetActive(false);
	}

	public void BringUpGlobePopUp()
	{
		globePopUpScreen.SetActive(true);
	}

	public void HideGlobePopUp()
	{
		globePopUpScreen.SetActive(false);
	}

    public void BringUpScreenBlocker()
    {
        screenBlocker.SetActive(true);
    }

    public void HideScreenBlocker()
    {
        screenBlocker.SetActive(false);
    }

    public void BringUpTutorialScreen(bool fromTutorialButton)
    {
        // The tutorial is opened through its UITutorial component, which also records where it was
        // opened from.
        tutorialMessage.GetComponent<UITutorial>().OpenTutorial(fromTutorialButton);
    }

    public void HideTutorialScreen()
    {
        tutorialMessage.SetActive(false);

        // Only a tutorial shown automatically, not one opened from the tutorial button, marks the
        // tutorial as played and continues into a game session.
        if(tutorialMessage.GetComponent<UITutorial>().isFromTutorialButton == false)
        {
            // Log, consider as 1st Play, since the player has played the tutorial
            TSPlugin.Instance.LogEvent("tutorial-played", false);

            //Set that the player has played the tutorial
            PlayerPrefs.SetInt("hasplayedtutorial", 1);

            // Save the Player Prefs
            PlayerPrefs.Save();

            StartGameSession();
        }
    }
}
