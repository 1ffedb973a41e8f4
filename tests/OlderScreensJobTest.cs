// Job 27: the older screen set with its UIScreenTransitionManager keeps its behaviour.
using UnityEngine;
using Xunit;

public class OlderScreensJobTest : GameTest
{
	/// <summary>
	/// Makes a child object with the given name under the parent and puts a UILabel on it; every
	/// screen label below is made this way.
	/// </summary>
	static UILabel Label(string name, GameObject parent) { return Build.Add<UILabel>(Build.Obj(name, parent)); }

	/// <summary>
	/// Advances the game by the given seconds at 60 ticks per second of Host.FrameTime; a named key
	/// is added once before the first tick, and Input.ClearFrame runs after every tick.
	/// </summary>
	static void Seconds(float seconds, string key = null)
	{
		// The key name is parsed into a KeyCode, so it must match an enum member such as "Escape".
		if (key != null) Input.keysDown.Add((KeyCode)System.Enum.Parse(typeof(KeyCode), key));
		for (int i = 0; i < seconds * 60; i++) { Engine.Tick(Host.FrameTime); Input.ClearFrame(); }
	}

	[Fact]
	public void Job27_OlderScreensBuyAPowerUpShowTheErrorPopUpAndTimeTheRevive()
	{
		GamePrefabs.Register();
		GameObject menu = null, shop = null, error = null, revive = null, results = null;
		PowerUpPurchaseButton buyHeart = null;
		// The whole screen set is built inside Engine.Build; each anonymous object sets the fields
		// of the component it is passed with.
		Engine.Build(() =>
		{
			Build.Add<BackButtonActionManager>(Build.Obj("Back"));
			Build.Add<TSManilaRush>(Build.Obj("Analytics"));
			var root = Build.Obj("UI");
			error = Build.Obj("Error", root, active: false);
			// One error message component is shared by the menu and the shop, so a refusal in
			// either shows the same popup.
			var errorMessage = Build.Add<UIErrorMessage>(error, new { text = Label("Text", error) });
			menu = Build.Obj("MainMenu", root);
			Build.Add<UIMainMenu>(menu, new { careerHighScore = Label("HighScore", menu), goldCoins = Label("Coins", menu), postHighScoreButton = Build.Obj("Post", menu), errorMessage });
			shop = Build.Obj("Shop", root);
			var shopScreen = Build.Add<UIShoppingScreen>(shop, new { coinsLabel = Label("Coins", shop), distanceBoostLabel = Label("Boost", shop), multiplierBoostLabel = Label("Multiplier", shop),
				heartLabel = Label("Hearts", shop), errorMessage, doubleJumpLabel = Label("DoubleJump", shop), doubleJumpCoinSprite = Build.Add<UISprite>(Build.Obj("Coin", shop)) });
			buyHeart = Build.Add<PowerUpPurchaseButton>(Build.Obj("BuyHeart", shop), new { shoppingScreen = shopScreen, powerUpLabel = Label("Price", shop), powerUpType = PowerUpPriceDirectory.PreGamePowerUpType.Heart });
			revive = Build.Obj("Revive", root);
			var reviveScreen = Build.Add<UIReviveScreen>(revive, new { display = Build.Obj("Display", revive), heartsLabel = Label("Hearts", revive), goldCoinsLabel = Label("Coins", revive), heartsPriceLabel = Label("Price", revive) });
			// The pie timer needs the revive screen, so it is made after it and then placed into
			// the revive screen's pieTimer field by name.
			Build.SetField(reviveScreen, "pieTimer", Build.Add<PieTimer>(Build.Obj("Pie", revive), new { reviveScreen, fillSprite = Build.Add<UISprite>(Build.Obj("Fill", revive)) }));
			results = Build.Obj("Results", root);
			// The transition manager receives every screen object; those no check looks at are
			// plain empty objects.
			Build.Add<UIScreenTransitionManager>(Build.Obj("Screens"), new { mainMenuObject = menu, shoppingScreen = shop, loadingScreen = Build.Obj("Loading", root), settingsScreen = Build.Obj("Settings", root),
				pausedScreen = Build.Obj("Paused", root), reviveScreen = revive, resultsScreen = results, purchaseCoinsScreen = Build.Obj("Coins", root), creditsScreen = Build.Obj("Credits", root),
				globePopUpScreen = Build.Obj("Globe", root), screenBlocker = Build.Obj("Blocker", root), coinOppsScreen = Build.Obj("Opportunities", root), tutorialMessage = Build.Obj("Tutorial", root), errorMessage = error });
		});
		Seconds(0.1f);
		Assert.True(menu.activeSelf);
		Assert.False(shop.activeSelf);

		// GoToShop is called by message on the menu's components and swaps the menu for the shop.
		menu.SendMessage("GoToShop");
		Assert.True(shop.activeSelf);
		Assert.False(menu.activeSelf);
		// With no coins the heart purchase opens the error popup with its message.
		buyHeart.Purchase();
		Assert.True(error.activeSelf);
		Assert.Equal("You don't have enough coins!", error.GetComponentInChildren<UILabel>().text);
		// Escape plus 1.1 seconds closes the popup, and a second Escape leaves the shop for the
		// menu.
		Seconds(1.1f, "Escape");
		Assert.False(error.activeSelf);
		Seconds(0.1f, "Escape");
		Assert.True(menu.activeSelf);

		// 600 coins buy one heart and leave 100, so a heart costs 500 here, and the shop label
		// counts it.
		GameData.Instance.AddCoins(600);
		menu.SendMessage("GoToShop");
		buyHeart.Purchase();
		Assert.Equal(1, GameData.Instance.HeartCount);
		Assert.Equal(100, GameData.Instance.CoinsCount);
		Assert.Equal("YOU HAVE: 1", shop.transform.Find("Hearts").GetComponent<UILabel>().text);

		((UIScreenTransitionManager)Object.FindObjectOfType(typeof(UIScreenTransitionManager))).BringUpReviveScreen();
		Seconds(2.5f);
		Assert.True(revive.transform.Find("Display").gameObject.activeSelf);
		Assert.False(results.activeSelf);
		Seconds(10f);
		Assert.True(results.activeSelf);
		Assert.False(revive.activeSelf);
	}
}
