/*
 * Posts the player's high score to the Facebook feed and rewards a successful post. A press checks
 * connectivity, then, if logged in, sends a feed post. The post's callback clears both static
 * flags and calls RewardPlayer only when the result has no error. RewardPlayer pays 300 coins only
 * while GameData reports an unposted high score, then clears that mark, so repeat posts pay
 * nothing.
 */
using UnityEngine;
using Facebook;

public class PostHighScoreToFacebookButton : MonoBehaviour 
{
	private static bool posting;
	private static bool processing;

	[SerializeField] private UIErrorMessage errorMessage;

	private static bool hasInit = false;

	public void PostScore()
	{
		processing = true;
		PostHighScoreToFacebook();
	}

	void OnEnable()
	{
		GameData gameData = GameData.Instance;
		// A zero high score or no login leaves nothing to post, so the button deactivates itself.
		if (gameData.HighScore == 0 || !FB.IsLoggedIn)
		{
			gameObject.SetActive(false);
		}
	}

	void PostHighScoreToFacebook(FBResult result = null)
	{
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			errorMessage.SetLabel("You have no internet connection");
			errorMessage.gameObject.SetActive(true);
			return;
		}

		if (FB.IsLoggedIn)
		{
			string storeLink = "https://apps.facebook.com/" + FB.AppId;

			FacebookDelegate callback = delegate(FBResult postResult)
			{
				posting = false;
				processing = false;
				if(postResult.Error != null)
				{
					Debug.LogError("Facebook posting encountered an error!");
				}
				else
				{
					RewardPlayer();
				}
			};

			FB.Feed(
				string.Empty
				, storeLink
				, "I scored " + GameData.Instance.HighScore + " in Manila Rush!\nCan you beat it?"
				, "Manila Rush"
				, string.Empty
				, "http://cdn.example/ManilaRush/Icon_512x00512.png"
				, string.Empty
				, string.Empty
				, string.Empty
				, string.Empty
				, null, callback);
		}
	}

	void RewardPlayer()
	{
		GameData gameData = GameData.Instance;
		if (gameData.IsThereHighScoreToPost())
		{
			gameData.AddCoins(300);
			gameData.SetNoHighScoreToPost();

			SoundManager.GetInstance().PlayPickUpCoins();
		}
	}
}
