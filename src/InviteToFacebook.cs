/*
 * Opens a Facebook friend invite after checking connectivity and login, showing the error popup
 * and stopping when either check fails.
 */
using UnityEngine;

public class InviteToFacebook : MonoBehaviour {

	[SerializeField] private UIErrorMessage errorMessage;

	public void InviteFriends()
	{
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			errorMessage.SetLabel("You have no internet connection");
			errorMessage.gameObject.SetActive(true);
			return;
		}

		if (!FB.IsLoggedIn)
		{
			errorMessage.SetLabel("You are not logged in to Facebook!");
			errorMessage.gameObject.SetActive(true);
			return;
		}

		GameData gameData = GameData.Instance;
		if (!gameData.HasInvitedFriends())
		{
			// The invite is marked before coins are granted, which makes the 150-coin reward
			// one-time; later presses go straight to the invite.
			gameData.PlayerInvitedFriends();

			gameData.AddCoins(150);

			SoundManager.GetInstance().PlayPickUpCoins();
		}

		FacebookObjectAdapter.Instance.InviteFriends();
	}
}
