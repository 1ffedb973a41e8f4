/*
 * Runs the shop. Buying a pregame power-up or double jump checks its price against the GameData
 * coins, then either subtracts the coins and logs a purchase event, or shows the not-enough-coins
 * error. Labels are refreshed on enable and after each power-up purchase attempt, and the back
 * button returns to the main menu. The revive screen also calls PurchasePowerUp directly to buy
 * hearts.
 */
using UnityEngine;

public class UIShoppingScreen : UIScreen 
{
	[SerializeField] private UILabel coinsLabel;
	[SerializeField] private UILabel distanceBoostLabel;
	[SerializeField] private UILabel multiplierBoostLabel;
	[SerializeField] private UILabel heartLabel;
	[SerializeField] private UIErrorMessage errorMessage;
	[SerializeField] private UILabel doubleJumpLabel;
	[SerializeField] private UISprite doubleJumpCoinSprite;


	void OnEnable()
	{
		UpdateLabels();
		BackButtonActionManager.Instance.RegisterBackAction(GoBackToMainMenu);
	}
	
	void OnDisable()
	{
		if(BackButtonActionManager.Instance != null)
		{
			BackButtonActionManager.Instance.PopAction(GoBackToMainMenu);
		}
	}

	//Screen  UI and Functionality
	private UIErrorMessage ErrorMessage{
		get{
			if(errorMessage == null){
				// When no reference is serialized, this falls back to the transition manager's
				// errorMessage object.
				errorMessage = StMan.errorMessage.GetComponent<UIErrorMessage>();
			}
			return errorMessage;
		}
	}
	public void GoBackToMainMenu()
	{
		Debug.Log("GoBackToMainMenu()");
		StMan.GoToMainMenu();
	}
	
	public void GoToCoinOpportunitiesScreen()
	{
		StMan.BringUpCoinOpportunitiesScreen();
	}


	//Functions for the Buy buttons of the power ups
	public void PurchasePowerUp(PowerUpPriceDirectory.PreGamePowerUpType powerUpType)
	{
		GameData data = GameData.Instance;

		int price = PowerUpPriceDirectory.GetPriceForPowerUp(powerUpType);
		// An equal count is enough; for example, 100 coins buys a 100-coin item and leaves 0.
		if(price <= data.CoinsCount)
		{
			//DO PURCHASE
			Debug.Log("Purchase!");
			data.SubCoins(price);
			
			// Each listed case grants one unit of the chosen item and logs its own purchase event.
			switch(powerUpType)
			{
			case PowerUpPriceDirectory.PreGamePowerUpType.Heart:
				Debug.Log("Heart!");
				data.AddHeartPowerUp();
					TSPlugin.Instance.LogEvent("purchase-heart", false);
				break;
			case PowerUpPriceDirectory.PreGamePowerUpType.DistanceBoost:
				Debug.Log("DistanceBoost!");
				data.AddStartBoostPowerUp();
					TSPlugin.Instance.LogEvent("purchase-headstart", false);
				break;
			case PowerUpPriceDirectory.PreGamePowerUpType.MultiplierBoost:
				Debug.Log("MultiplierBoost!");
				data.AddScoreBoostPowerUp();
					TSPlugin.Instance.LogEvent("purchase-multiplier-boost", false);
				break;

			}
		}
		else
		{
			//NOT ENOUGH CASH
			NotEnoughCoins();

				
		}
		// Runs on success and failure alike, so the labels show the current counts.
		UpdateLabels();

	}

	private void NotEnoughCoins()
	{
		Debug.Log("Not enough cash!");
		ErrorMessage.SetLabel("You don't have enough coins!");

		ErrorMessage.gameObject.SetActive(true);
	}
	
	//Label Functions

	private void UpdateLabels()
	{
		GameData data = GameData.Instance;
		coinsLabel.text = data.CoinsCount.ToString();
		distanceBoostLabel.text = "YOU HAVE: " + data.StartBoostCount;
		multiplierBoostLabel.text = "YOU HAVE: " + data.ScoreBoostCount;
		heartLabel.text = "YOU HAVE: " + data.HeartCount;

		if(GameData.Instance.HasDoubleJump())
		{
			doubleJumpLabel.text = "PURCHASED";
			// Once the item is owned, the label moves to its parent's origin and the coin icon is
			// hidden.
			doubleJumpLabel.gameObject.transform.localPosition = Vector3.zero;
			doubleJumpCoinSprite.enabled = false;
		}
		else
		{

			doubleJumpLabel.text = PowerUpPriceDirectory.DoubleJumpPrice.ToString();
			doubleJumpCoinSprite.enabled = this.enabled;
		}
	}


	//Functions for the purchases of unlockables

	public void PurchaseDoubleJump()
	{
		Debug.Log("PurchaseDoubleJump()");
		GameData data = GameData.Instance;

		// Already owning double jump also leads to the not-enough-coins message.
		if(data.HasDoubleJump() || data.CoinsCount < PowerUpPriceDirectory.DoubleJumpPrice)
		{
			NotEnoughCoins();
			return;
		}
		
		
		data.SubCoins(PowerUpPriceDirectory.DoubleJumpPrice);
			TSPlugin.Instance.LogEvent("purchase-double-jump", false);

		UpdateLabels();
			
	
	}


}
