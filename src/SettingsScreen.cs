/*
 * Settings screen that binds the music and sfx sliders to the sound manager, switches between the
 * main and credits sub screens, and shows the Facebook login state. Start copies the stored
 * volumes into the sliders once, and the slider callbacks write each change back. OnEnable returns
 * to the main sub screen before it fills the login labels, so the user name it sets survives the
 * clearing done by ShowMainSubScreen.
 */
using UnityEngine;

public class SettingsScreen : UIScreenManager.UIScreen
{
	[SerializeField]
	private UISlider musicSlider;

	[SerializeField]
	private UISlider sfxSlider;

	[SerializeField]
	private UILabel loginText;

	[SerializeField]
	private UILabel userNameText;

	[SerializeField]
	private GameObject cheatButton;

	[SerializeField]
	private GameObject mainSubScreen;

	[SerializeField]
	private GameObject creditsSubScreen;

	[SerializeField]
	private GameObject loginFacebookButton;

	protected override void Start()
	{
		base.Start();

		musicSlider.value = SoundManager.GetInstance().GetMusicVolume();
		sfxSlider.value = SoundManager.GetInstance().GetSfxVolume();
	}

	/// <summary>
	/// OnEnable Init's the visibility of UI.
	/// </summary>
	void OnEnable()
	{
		if (ApplicationMain.Instance != null)
		{
			ApplicationMain.Instance.hasAction = false;
		}
		
		ShowMainSubScreen();

		if (FacebookGameHandler.Instance != null)
		{
			FacebookGameHandler.Instance.OnLogin = OnLogin;
			FacebookGameHandler.Instance.OnLogout = OnLogout;
		}

		// IsLoggedIn also requires FBUser, so OnLogin can read the user's names without a null
		// check on FBUser.
		if (FacebookGameHandler.Instance != null && FacebookGameHandler.Instance.IsLoggedIn)
		{
			OnLogin();
		}
		else
		{
			OnLogout();
		}

		// Both buttons are hidden on every enable, whatever the login state set above.
		loginFacebookButton.SetActive(false);
		cheatButton.SetActive(false);
	}

	/// <summary>
	/// Deals with UI Event when user logs in to Facebook
	/// </summary>
	void OnLogin()
	{
		if (FacebookGameHandler.Instance != null)
		{
			loginText.text = "Logout from Facebook";
			userNameText.text = "User: " + FacebookGameHandler.Instance.FBUser.FirstName + " " + FacebookGameHandler.Instance.FBUser.LastName;
		}
	}

	/// <summary>
	/// Deals with UI event when user logs out from Facebook
	/// </summary>
	void OnLogout()
	{
		if (FacebookGameHandler.Instance != null)
		{
			loginText.text = "Login to Facebook";
			userNameText.text = string.Empty;
		}
	}

	/// <summary>
	/// UIEvent - Switches the screen.
	/// </summary>
	public void ShowMainSubScreen()
	{
		userNameText.text = string.Empty;
		if (FacebookGameHandler.Instance != null && FacebookGameHandler.Instance.IsLoggedIn)
		{
			OnLogin();
		}
		creditsSubScreen.SetActive(false);
		mainSubScreen.SetActive(true);
	}

	/// <summary>
	/// UIEvent - Hides the sub screens if there is an internet connection.
	/// </summary>
	public void ShowGlobeSubScreen()
	{
		// Offline, only a dialog appears and the current sub screen stays as it is; online, both
		// sub screens are hidden.
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			UIScreenManager.Instance.Get<MessageDialogScreen>("MessageDialog").SetOk("You have no internet connection");
		}
		else
		{
			creditsSubScreen.SetActive(false);
			mainSubScreen.SetActive(false);
		}
	}

	/// <summary>
	/// UIEvent - Switches to credits subscreen.
	/// </summary>
	public void ShowCreditsSubScreen()
	{
		creditsSubScreen.SetActive(true);
		mainSubScreen.SetActive(false);
	}

	/// <summary>
	/// UIEvent - logs in to Facebook
	/// </summary>
	public void LoginToFacebook()
	{
		if (FacebookGameHandler.Instance != null)
		{
			// Login toggles: it logs out when already logged in, so this one button serves both
			// label texts set in OnLogin and OnLogout.
			FacebookGameHandler.Instance.Login();

			if (ApplicationMain.Instance != null)
			{
				ApplicationMain.Instance.hasAction = true;
			}
		}
	}

	/// <summary>
	/// Called by N.G.U.I Volume Slider upon changing the value
	/// </summary>
	public void ChangeMusicVolume()
	{
		SoundManager.GetInstance().MusicVolumeChange(musicSlider.value);
	}

	/// <summary>
	/// Called by NGUI Volume Slider upon changing the value
	/// </summary>
	public void ChangeSfxVolume()
	{
		SoundManager.GetInstance().SfxVolumeChange(sfxSlider.value);
	}

	public void AddCoins()
	{
		// Adds a fixed 5000 coins to the saved total.
		GameData.Instance.AddCoins(5000);
	}

	/// <summary>
	/// OnBack pressed. First Screen hold back to Menu, else show first screen
	/// </summary>
	public override void OnBack()
	{
		// From credits, back returns to the main sub screen; from the main sub screen the base
		// back behaviour runs.
		if (creditsSubScreen.activeInHierarchy)
		{
			ShowMainSubScreen();
		}
		else
		{
			base.OnBack();
		}
	}

}
