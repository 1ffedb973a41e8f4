/*
 * Toggles the Facebook session after a connectivity check. A logged-in press logs out, resets both
 * labels and sets the shared liked flag; a logged-out press starts login.
 */
using UnityEngine;
using Facebook;

public class LoginToFacebookButton : MonoBehaviour 
{
	[SerializeField] UILabel buttonLabel;
	[SerializeField] UILabel likeLabel;
	[SerializeField] private UIErrorMessage errorMessage;

	public void Login()
	{
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			errorMessage.SetLabel("You have no internet connection");
			errorMessage.gameObject.SetActive(true);
			return;
		}

		if (FB.IsLoggedIn)
		{
			FacebookObjectAdapter.Instance.LogoutFB();

			buttonLabel.text = "Login to Facebook";
			likeLabel.text = "Login to Like";
			LikeFacebookButton.hasLiked = true;
		}
		else
		{
			FacebookObjectAdapter.Instance.LoginFB();
		}
	}
}
