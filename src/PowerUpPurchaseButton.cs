using UnityEngine;

public class PowerUpPurchaseButton : MonoBehaviour 
{
	[SerializeField]
	UIShoppingScreen shoppingScreen;

	[SerializeField]
	UILabel powerUpLabel;

	[SerializeField]
	PowerUpPriceDirectory.PreGamePowerUpType powerUpType;

	// Use this for initialization
	void Start () 
	{
		powerUpLabel.text = PowerUpPriceDirectory.GetPriceForPowerUp(powerUpType).ToString();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void Purchase()
	{
		shoppingScreen.PurchasePowerUp(powerUpType);
	}
}
