/*
 * Main menu screen: shows the selected character in an idle pose, holds back its own display
 * behind an interstitial when ApplicationMain.hasAction is set, and routes Play either to the
 * first-run tutorial or straight into the game.
 */
using UnityEngine;

public class MainMenuScreen : UIScreenManager.UIScreen {

    [SerializeField]
    GameObject facebookButton;

    [SerializeField]
    GameObject characterContainer;

    GameObject characterResource;
    GameObject characterInstance;

    /// <summary>
    /// When hasAction is set, the screen appears only from the interstitial's callback, which first
    /// clears the flag; otherwise it shows at once.
    /// </summary>
    public override void Show() {
        if(ApplicationMain.Instance.hasAction) {
            ChartboostHandler.showInterstitial(() => {
                ApplicationMain.Instance.hasAction = false;
                base.Show();
            });
        } else {
            base.Show();
        }
    }

    void OnEnable() {
        if(!facebookButton.activeInHierarchy)
            facebookButton.SetActive(true);

        // Because OnDisable clears characterResource, the prefab is reloaded from
        // Characters/<SelectedCharacter> on each opening, so a character picked since the last
        // visit is shown.
        if(characterResource == null) {
            characterResource = (GameObject) Resources.Load("Characters/" + GameData.Instance.SelectedCharacter);
        }

        characterInstance = (GameObject) Instantiate(characterResource);

        characterInstance.transform.parent = characterContainer.transform;
        characterInstance.transform.localPosition = Vector3.zero;
        characterInstance.transform.localRotation = Quaternion.identity;

        //Play Animations

        CharacterSkinManager csm = characterInstance.GetComponent<CharacterSkinManager>();

        Animator anim = characterInstance.GetComponent<Animator>();
        anim.SetInteger("CharacterType", csm.GetCharacterType());
        anim.SetTrigger("MenuIdle");

        // Moves the character and all its children onto this screen's layer.
        ChangeLayer(characterInstance.transform, gameObject.layer);
    }

    void ChangeLayer(Transform parent, int layer) {
        parent.gameObject.layer = layer;

        foreach(Transform child in parent) {
            ChangeLayer(child, layer);
        }
    }

    void OnDisable() {
        Destroy(characterInstance);
        characterInstance = null;
        characterResource = null;
    }

    #region public functions

    /// <summary>
    /// The first Play ever (PlayerPrefs key hasplayedtutorial still 0) logs the tutorial event,
    /// stores the flag and opens the tutorial instead of the game; later presses start the game.
    /// </summary>
    public void Play() {
        if(PlayerPrefs.GetInt("hasplayedtutorial", 0) == 0) {
            TSPlugin.Instance.LogEvent("tutorial-played");

            PlayerPrefs.SetInt("hasplayedtutorial", 1);
            PlayerPrefs.Save();

            UIScreenManager.Instance.Get<TutorialScreen>("Tutorial").FiredFromStart();
        } else {
            ApplicationMain.Instance.StartGame();
        }
    }

    public void BackgroundCycle() {
    }

    public void PostScoreOnline() {
    }

	#endregion
	#region Android

	/// <summary>
	/// Back asks for confirmation before quitting the application.
	/// </summary>
	public override void OnBack() {
        UIScreenManager.Instance.Get<MessageDialogScreen>("MessageDialog").SetYesNo("Do you want to quit?", () => {
            Application.Quit();
        });
    }

	#endregion
}
