/*
 * Offers a revive after the player fails. Enabling hides the display and starts a COUNTDOWN_TIME
 * delay. When the delay ends, Update shows the panel and starts a 10-second PieTimer, whose end
 * leads to the results screen. Revive spends one heart and continues the game, and PurchaseHeart
 * buys a heart through the shopping screen.
 */
using UnityEngine;

public class UIReviveScreen : UIScreen 
{
	private const int COUNTDOWN_TIME = 2;
	
	[SerializeField]private PieTimer pieTimer;
	[SerializeField]private GameObject display;
	
	[SerializeField]private UILabel heartsLabel;
	[SerializeField]private UILabel goldCoinsLabel;
	[SerializeField]private UILabel heartsPriceLabel;
	
	/// <summary>
	/// A value of -1 means no delay is running; Update acts only while it is positive.
	/// </summary>
	float countdown = -1f;
	bool shown;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if(countdown > 0)
		{
			countdown -= Time.deltaTime;
			
			// shown prevents a second Show; once countdown reaches zero or below, Update stops
			// decrementing it.
			if(countdown <= 0 && !shown)
			{
				Show();
			}
		}
	}
	
	public void Pause()
	{
		pieTimer.Pause();
	}

	public void Resume()
	{
		pieTimer.Resume();
	}
	
	public void GoToResultsScreen()
	{
		StMan.BringUpResultsScreen();
	}
	
	public void Revive()
	{
		// With no hearts this does nothing, and the pie timer keeps running.
		if(GameData.Instance.HeartCount <= 0)
		{
			return;
		}
		GameData.Instance.UseHeartPowerUp(1);
		StMan.CloseReviveScreen();
		GameplayManager.Instance.StateMachine.ContinueGame();
	}
	
	void BeginCountdown()
	{	
		shown = false;
		countdown = COUNTDOWN_TIME;
	}
	
	void Show()
	{
		shown = true;
			display.SetActive(true);
			pieTimer.BeginCountdown(10);
			UpdateDisplay();
	}
	
	void Hide()
	{
		display.SetActive(false);
		shown = false;
		countdown = -1;
	}
	
	public void OnEnable()
	{
		Hide();
		BeginCountdown();
		BackButtonActionManager.Instance.RegisterBackAction(GoToResultsScreen);
	}
	
	public void OnDisable()
	{
		BackButtonActionManager.Instance.PopAction(GoToResultsScreen);
	}
	
	public void PurchaseHeart()
	{
		
		GameObject shoppingScreen = StMan.shoppingScreen;
		UIShoppingScreen component = shoppingScreen.GetComponent<UIShoppingScreen>();

		component.PurchasePowerUp(PowerUpPriceDirectory.PreGamePowerUpType.Heart);
		UpdateDisplay();
	}
	
	public void BringUpCoinOpportunitiesScreen()
	{
		// Freezes the pie timer while the coin screen is open; Resume is what lets it drain again.
		Pause();
		StMan.BringUpCoinOpportunitiesScreen();
	}
	
	public void UpdateDisplay()
	{
		heartsPriceLabel.text = PowerUpPriceDirectory.GetPriceForPowerUp(PowerUpPriceDirectory.PreGamePowerUpType.Heart).ToString();
		heartsLabel.text = GameData.Instance.HeartCount.ToString();
		goldCoinsLabel.text = GameData.Instance.CoinsCount.ToString();
	}
}
