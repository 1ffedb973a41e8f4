/*
 * Connects the main menu's Facebook button to FacebookObjectAdapter. It registers login and
 * picture callbacks, starts Facebook initialization, and writes the logged-in user's name onto the
 * button label.
 */
using UnityEngine;

public class MainMenuFBControl : MonoBehaviour {
    [SerializeField]
    UILabel buttonLabel;
    [SerializeField]
    UILabel likeLabel;
    [SerializeField]
    GameObject thankYouPrompt;

    /// <summary>
    /// Handlers are assigned before InitializeFB, so callbacks raised during initialization already
    /// reach them.
    /// </summary>
    private void Start() {
        FacebookObjectAdapter.Instance.onLoginCallbackEvent = onLoginCallback;
        FacebookObjectAdapter.Instance.onPictureCallbackEvent = onPictureCallback;

        FacebookObjectAdapter.Instance.InitializeFB();
    }

    private void onLoginCallback(PluginObject.FacebookHelper.FacebookUser user) {
        buttonLabel.text = "Logout" + "\n" + user.FirstName + " " + user.LastName;
    }

    private void onLikeCallback(PluginObject.FacebookHelper.FacebookUser user) {
    }

    /// <summary>
    /// Plays the coin sound three times and switches the prompt off, then on, so its components'
    /// OnEnable runs again even if it was already showing.
    /// </summary>
    private void DisplayRewardNotice() {
        Debug.Log("KACHING!");
        SoundManager.GetInstance().PlayPickUpCoins();
        SoundManager.GetInstance().PlayPickUpCoins();
        SoundManager.GetInstance().PlayPickUpCoins();

        thankYouPrompt.SetActive(false);
        thankYouPrompt.SetActive(true);
    }

    private void onPictureCallback(PluginObject.FacebookHelper.FacebookUser user) {

    }

    private void OnApplicationPause(bool pause) {
 
    }
}
