/*
 * Button that posts the player's score to Facebook and grants a coin reward for a pending high
 * score.
 */
using UnityEngine;

public class FacebookPostScoreButton : MonoBehaviour
{
	[SerializeField]
	private bool resultScreen;

	/// <summary>
	/// UIEvent- Posts the score to facebook.
	/// </summary>
	public void PostScore()
	{
		if (LeaderboardsHandler.Instance.PlayerScore == 0)
		{
			return;
		}

		FacebookGameHandler.Instance.PostHighScoreToFacebook();

		RewardPlayer();
	}

	void OnEnable()
	{
		// Hides itself when Facebook is unavailable or logged out, or on the result screen when
		// the score is 0.
		if (FacebookGameHandler.Instance == null || FacebookGameHandler.Instance.IsLoggedIn == false ||
			(resultScreen && LeaderboardsHandler.Instance.PlayerScore == 0)  )
		{
			gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Rewards the player.
	/// </summary>
	private void RewardPlayer()
	{
		GameData gameData = GameData.Instance;

		if (gameData.IsThereHighScoreToPost())
		{
			// Gives 300 coins once per pending high score; SetNoHighScoreToPost clears the flag,
			// so repeat presses add nothing.
			gameData.AddCoins(300);
			gameData.SetNoHighScoreToPost();
			SoundManager.GetInstance().PlayPickUpCoins();
		}
	}
}
