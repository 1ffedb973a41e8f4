/*
 * Persistent singleton that connects the game to the Facebook SDK through FacebookObjectAdapter.
 * Start registers the adapter's login, picture and like callbacks before initializing. The login
 * callback supplies FBUser, which IsLoggedIn needs along with the SDK's own login flag. Login and
 * logout both store or clear the last user id in PlayerPrefs, refresh the leaderboard score and
 * fire the OnLogin or OnLogout actions. Coin rewards for inviting friends and for liking the page
 * are each granted once, tracked by GameData flags.
 */
using Facebook;
using System;
using UnityEngine;

public class FacebookGameHandler : MonoBehaviour
{
	public static readonly string MANILA_RUSH_PAGE_ID = "YOUR_FACEBOOK_PAGE_ID";

	/// <summary>
	/// Invoked after a completed logout and after the login callback; either action may be null.
	/// </summary>
	public Action OnLogout;

	public Action OnLogin;
	
	private static FacebookGameHandler _instance;

	public static FacebookGameHandler Instance
	{
		get
		{
			return _instance;
		}
	}

	public PluginObject.FacebookHelper.FacebookUser FBUser { get; private set; }

	/// <summary>
	/// Returns true if player is logged in
	/// </summary>
	public bool IsLoggedIn
	{
		get
		{
			return FB.IsLoggedIn && FBUser != null;
		}
	}

	/// <summary>
	/// Returns true if player has liked the page
	/// </summary>
	public bool HasLiked
	{
		get
		{
			if (FBUser == null)
			{
				return false;
			}

			return FBUser.HasLikedPage;
		}
	}

	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake()
	{
		// The last instance to wake replaces any earlier one, and OnDestroy sets Instance back to
		// null.
		_instance = this;
		DontDestroyOnLoad(gameObject);
	}

	/// <summary>
	/// Initialize on start
	/// </summary>
	void Start()
	{
		// Callbacks are set before InitializeFB so that any result the adapter reports already has
		// a handler.
		FacebookObjectAdapter.Instance.onLoginCallbackEvent = onLoginCallback;
		FacebookObjectAdapter.Instance.onPictureCallbackEvent = onPictureCallback;
		FacebookObjectAdapter.Instance.onLikeCallbackEvent = onLikeCallback;

		FacebookObjectAdapter.Instance.InitializeFB();
	}

	/// <summary>
	/// On destroy clean up instances
	/// </summary>
	void OnDestroy()
	{
		_instance = null;
	}

	/// <summary>
	/// UIEvent- Logins to Facebook
	/// </summary>
	public void Login()
	{
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			UIScreenManager.Instance.Get<MessageDialogScreen>("MessageDialog").SetOk("You have no internet connection.");
		}
		else
		{
			// Login toggles: when logged in it logs out locally and in the SDK; otherwise the
			// result arrives later through onLoginCallback.
			if (IsLoggedIn)
			{
				FBUser = null;

				FB.Logout();

				PlayerPrefs.SetString("LastFBUser", string.Empty);
				PlayerPrefs.Save();

				LeaderboardsHandler.Instance.UpdatePlayerScore();

				if (OnLogout != null)
				{
					OnLogout();
				}
			}
			else
			{
				FacebookObjectAdapter.Instance.LoginFB();
			}
		}
	}
	
	/// <summary>
	/// UIEvent- Invites friends to the game.
	/// </summary>
	public void InviteFriends()
	{
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			UIScreenManager.Instance.Get<MessageDialogScreen>("MessageDialog").SetOk("You have no internet connection.");

			return;
		}

		if (IsLoggedIn == false)
		{
			UIScreenManager.Instance.Get<MessageDialogScreen>("MessageDialog").SetOk("You are not logged in to Facebook!");

			return;
		}

		GameData gameData = GameData.Instance;

		// The 150-coin bonus is given on the first invite only; later calls still open the invite
		// dialog.
		if (gameData.HasInvitedFriends() == false)
		{
			gameData.PlayerInvitedFriends();
			gameData.AddCoins(150);
			SoundManager.GetInstance().PlayPickUpCoins();
		}

		FacebookObjectAdapter.Instance.InviteFriends();
	}

	/// <summary>
	/// UIEvent - goes to facebook page of Manila Rush, and will open the Facebook App if it is installed
	/// </summary>
	public void VisitPage()
	{
		Application.OpenURL("https://facebook.com/examplegamepage");
	}

	/// <summary>
	/// UIEvent - post the score to facebook if the player is logged in.
	/// </summary>
	/// <param name="result">Result.</param>
	public void PostHighScoreToFacebook(FBResult result = null)
	{
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			UIScreenManager.Instance.Get<MessageDialogScreen>("MessageDialog").SetOk("You have no internet connection.");
		}
		else
		{
			// Checks only the SDK login, not FBUser; when not logged in, nothing is shown.
			if (FB.IsLoggedIn)
			{
				string finalStoreUrl = "https://apps.facebook.com/" + FB.AppId;

				FacebookDelegate feedDelegate = (FBResult postResult) => 
				{
					// A failed post is only logged, with no message to the player.
					if (postResult.Error != null)
					{
						Debug.LogError("Facebook posting encountered an error!");
					}
				};

				// Shows FB Feed Sharing Dialog
				FB.Feed("", finalStoreUrl, "I scored " + LeaderboardsHandler.Instance.PlayerScore + " in Manila Rush!\nCan you beat it?", "Manila Rush", "", "http://images.example/game/Icon_512x512.png", "", "", "", "", null, feedDelegate);
			}
		}
	}

	/// <summary>
	/// This is called by the FBUser to informs that we have successfully logged the player in!
	/// </summary>
	/// <param name="user">User.</param>
	private void onLoginCallback(PluginObject.FacebookHelper.FacebookUser user)
	{
		FBUser = user;

		// The user id is kept under LastFBUser; logout writes an empty string to the same key.
		PlayerPrefs.SetString("LastFBUser", user.Id);
		PlayerPrefs.Save();

		LeaderboardsHandler.Instance.UpdatePlayerScore();

		if (OnLogin != null)
		{
			OnLogin();
		}
	}

	/// <summary>
	/// This is called by the FB user to inform that the has liked our page!
	/// </summary>
	/// <param name="user">User.</param>
	private void onLikeCallback(PluginObject.FacebookHelper.FacebookUser user)
	{
		// Grants 150 coins once: RedeemLikeReward marks the reward, so later like callbacks skip
		// it.
		if (user.HasLikedPage && GameData.Instance.HasRedeemedLikeReward() == false)
		{
			GameData.Instance.AddCoins(150);
			GameData.Instance.RedeemLikeReward();

			DisplayRewardNotice();
		}
	}

	/// <summary>
	/// Displays the reward notice.
	/// </summary>
	private void DisplayRewardNotice()
	{
		// The pickup sound is requested three times before the LikeReward screen is shown.
		SoundManager.GetInstance().PlayPickUpCoins();
		SoundManager.GetInstance().PlayPickUpCoins();
		SoundManager.GetInstance().PlayPickUpCoins();

		UIScreenManager.Instance.Show("LikeReward");
	}

	/// <summary>
	/// This is called by the FB user to inform that they have a 'picture' for us!
	/// </summary>
	/// <param name="user">User.</param>
	private void onPictureCallback(PluginObject.FacebookHelper.FacebookUser user)
	{
	}

	/// <summary>
	/// Facebook SDK's calls these method before it goes shuts down, thus we manually check for likes before it goes to bg
	/// </summary>
	/// <param name="pause">If set to <c>true</c> pause.</param>
	private void OnApplicationPause(bool pause)
	{
		// Runs on both pause and resume, since the pause flag is not read; nothing happens before
		// a user has logged in.
		if (FBUser != null)
		{
			FBUser.CheckForLikes();
		}
	}
}
