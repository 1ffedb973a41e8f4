/*
 * Runs the revive countdown shown after a run ends: a radial fill drains over reviveDuration
 * seconds, and if it empties the Result screen is shown. OnEnable resets the timer and sets the
 * revive button from the heart count against GameplayManager's restartCount. Update drains the
 * timer only while the container is visible, and Revive resumes play. A heart is consumed in
 * OnDisable, and only when Revive succeeded before the screen was disabled.
 */
using System.Collections;
using UnityEngine;

public class ReviveScreen : UIScreenManager.UIScreen
{
	[SerializeField]
	private float reviveDuration = 5.0f;

	[SerializeField]
	private GameObject container;

	[SerializeField]
	private UISprite fillTimer;

	[SerializeField]
	private UIButton reviveButton;


	private float duration;

	private bool endDuration = false;

	private bool isRevived = false;

	public override void Show()
	{
		base.Show();

		// ShownReviveFlag makes the two-second hidden delay happen once per flag reset; since
		// Update only counts while the container is active, the delay does not eat into the
		// countdown.
		if (GameplayManager.Instance != null && !GameplayManager.Instance.ShownReviveFlag)
		{
			GameplayManager.Instance.ShownReviveFlag = true;
			container.SetActive(false);
			StartCoroutine(DelayShow());
		}
		else
		{
			container.SetActive(true);
		}
	}

	private IEnumerator DelayShow()
	{
		yield return new WaitForSeconds(2.0f);

		container.SetActive(true);
	}

	/// <summary>
	/// Raises the enable event.
	/// </summary>
	void OnEnable()
	{
		if (GameplayManager.Instance != null)
		{
			// Enabled while HeartCount is at least restartCount, e.g. 2 hearts with restartCount 1
			// gives 1 >= 0.
			reviveButton.isEnabled = GameData.Instance.HeartCount - GameplayManager.Instance.restartCount >= 0;

			UIDataManager.Instance.ChangeValue("RestartCount", GameplayManager.Instance.restartCount.ToString());
		}

		duration = reviveDuration;
		endDuration = true;
		isRevived = false;
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update()
	{
		if (endDuration && container.activeInHierarchy)
		{
			duration -= Time.deltaTime;

			if (duration < 0)
			{
				duration = 0;
				endDuration = false;

				UIScreenManager.Instance.Show("Result");
			}

			// Fraction of time left, e.g. reviveDuration 5 with 2 seconds gone gives 3 / 5 = 0.6.
			fillTimer.fillAmount = duration / reviveDuration;
		}
	}

	public void PurchaseHeart()
	{
		if (GameData.Instance.CoinsCount >= PowerUpPriceDirectory.GetPriceForPowerUp(PowerUpPriceDirectory.PreGamePowerUpType.Heart))
		{
			GameData.Instance.AddHeartPowerUp();
			GameData.Instance.SubCoins(PowerUpPriceDirectory.GetPriceForPowerUp(PowerUpPriceDirectory.PreGamePowerUpType.Heart));
			reviveButton.isEnabled = GameData.Instance.HeartCount - GameplayManager.Instance.restartCount >= 0;
		}
		else
		{
			UIScreenManager.Instance.Get<MessageDialogScreen>("MessageDialog").SetYesNo("Not enough coins. Do you want to go to purchase more coins?",
			() => {
				UIScreenManager.Instance.Show("PurchaseCoins");
			});
		}
	}

	public void Revive()
	{
		if (GameData.Instance.HeartCount > 0)
		{
			TSPlugin.Instance.LogEvent("revive");

			UIScreenManager.Instance.Show("InGame");

			GameplayManager.Instance.StateMachine.ContinueGame();

			isRevived = true;
		}
	}

	void OnDisable()
	{
		if (isRevived)
		{
			GameData.Instance.UseHeartPowerUp(GameplayManager.Instance.restartCount - 1);
		}
	}

	/// <summary>
	/// Fires the OnBack event
	/// </summary>
	public override void OnBack()
	{
		UIScreenManager.Instance.Show("Result");
	}
}
