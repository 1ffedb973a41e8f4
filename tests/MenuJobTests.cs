// Jobs 12 to 19, 22 and 23: the shop, characters, coin bundles, settings, Facebook, leaderboards, analytics and ads,
// driven through the main_menu scene with the host's commands.
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuJobTests : GameTest
{
	/// <summary>
	/// Reads the text of the MessageDialog's Message label, which the checks below compare after a
	/// refusal, a confirmation prompt or an error.
	/// </summary>
	static string Dialog { get { return Text("MessageDialog/Message"); } }

	/// <summary>
	/// Tells whether the object at a "Root/child/..." path has its own active flag set. The root
	/// must be active, because GameObject.Find only finds active objects. The rest is looked up
	/// with Transform.Find, which also reaches inactive children.
	/// </summary>
	static bool Active(string path)
	{
		// Splitting into at most two parts keeps everything after the first slash as one relative
		// path, e.g. "Shop/ItemSpawnerLevel/Level1" gives "Shop" and "ItemSpawnerLevel/Level1"; a
		// path must contain a slash to have the second part.
		var names = path.Split(new[] { '/' }, 2);
		return GameObject.Find(names[0]).transform.Find(names[1]).gameObject.activeSelf;
	}

	// From the menu: a run that crashes into a car after the given frames, until the Result screen.
	void PlayToResult(int frames = 500)
	{
		// Each command goes on its own line; callers that need a longer run before the crash pass
		// more frames, as the leaderboard test does with 1200.
		Run("tap MainMenu Play\nframes " + frames + "\nhit car\nframes 450");
		Assert.Equal("Result", TopScreen);
	}

	[Fact]
	public void Job12_ShopSellsConsumablesAndOffersCoinsWhenShort()
	{
		// Four thousand coins cover exactly one head start, one multiplier and one heart: the
		// price rule test gives 500, 1000 and 2500, which sum to 4000, so GoldCoins ends at "0".
		Start(Prefs("Item/Coins", "i:4000"));
		Run("tap UIScreenManager Show Shop\ntap Shop BuyHeadStart\ntap Shop BuyMultiplierBooster\ntap Shop BuyHeart");
		Assert.Equal(new[] { "1", "1", "1", "0" }, new[] { "HeadStartCount", "MultiplierCount", "HeartCount", "GoldCoins" }.Select(Value));
		Assert.Equal("Shop", TopScreen);

		// With no coins left the fourth buy is refused: a dialog offers the coin store and the
		// heart count stays at 1.
		Run("tap Shop BuyHeart");
		Assert.Equal("MessageDialog", TopScreen);
		Assert.Equal("Not enough coins. Do you want to go to purchase more coins?", Dialog);
		Assert.Equal("1", Value("HeartCount"));
		// Confirming runs the dialog's action; the two frames let the coin store become the top
		// screen before it is checked.
		Run("tap MessageDialog RunAction\nframes 2");
		Assert.Equal("PurchaseCoins", TopScreen);
		NoErrors();
	}

	[Fact]
	public void Job13_UpgradesRiseThreeLevelsThenAreMaxedOut()
	{
		// 215000 coins pay for three levels of all five upgrades and leave 5000, so the fifteen
		// purchases cost 210000 in total.
		Start(Prefs("Item/Coins", "i:215000"));
		Run("tap UIScreenManager Show Shop\ntap Shop ItemSpawnerUpgrade");
		// After the first purchase the price label shows the next level's cost and only the first
		// level marker is lit.
		Assert.Equal("20000", Value("ItemSpawnerUpgradePrice"));
		Assert.Equal("1", Value("ItemSpawnerUpgradeCount"));
		Assert.True(Active("Shop/ItemSpawnerLevel/Level1"));
		Assert.False(Active("Shop/ItemSpawnerLevel/Level2"));
		Run("tap Shop ItemSpawnerUpgrade\ntap Shop ItemSpawnerUpgrade");
		// Each remaining upgrade is tapped three times to reach its top level; the Agila button
		// goes by a different name from the others, while its labels follow the shared
		// "...Upgrade" pattern checked below.
		foreach (var upgrade in new[] { "Agila", "ScoreBooster", "PiggyBank", "GravityShoes" })
			for (int i = 0; i < 3; i++) Run("tap Shop " + (upgrade == "Agila" ? "AgilaUpgrate" : upgrade + "Upgrade"));
		foreach (var upgrade in new[] { "ItemSpawner", "Agila", "ScoreBooster", "PiggyBank", "GravityShoes" })
		{
			Assert.Equal("MAXED OUT", Value(upgrade + "UpgradePrice"));
			Assert.Equal("3", Value(upgrade + "UpgradeCount"));
			Assert.True(Active("Shop/" + upgrade + "Level/Level3"));
		}
		Assert.Equal("5000", Value("GoldCoins"));

		// Taps on a maxed upgrade do nothing: no coins are taken, the level stays 3 and no dialog
		// covers the shop.
		Run("tap Shop AgilaUpgrate\ntap Shop ItemSpawnerUpgrade");
		Assert.Equal("5000", Value("GoldCoins"));
		Assert.Equal("3", Value("AgilaUpgradeCount"));
		Assert.Equal("Shop", TopScreen);
		NoErrors();
	}

	[Fact]
	public void Job14_SkillsAreBoughtOnceThenEquippedUnlessTheCharacterHasItsOwn()
	{
		// The same prefs file is used for both starts, so what the first start saves is what the
		// second one loads.
		string file = Prefs("Item/Coins", "i:50060");
		Start(file);
		// Buying the character to the right costs 60 of the 50060 coins, the same price the
		// character test checks, leaving exactly the 50000 that the double jump costs.
		Run("tap UIScreenManager Show CharacterSelection\ntap CharacterSelection ButtonRight\nframes 20\ntap CharacterSelection BuyButton\nquit");
		PlayerPrefs.Save();
		// After saving, the game is restored and started again from the file, so the refusal below
		// runs against the stored unlock and selection.
		Restore();
		Start(file);
		Run("tap UIScreenManager Show Shop\ntap Shop BuyDoubleJump");
		// With that character selected the shop refuses the skill without charging, and the price
		// still shows 50000.
		Assert.Equal("MessageDialog", TopScreen);
		Assert.Equal("Current selected character cannot be assigned a skill.", Dialog);
		Assert.Equal("50000", Value("GoldCoins"));
		Assert.Equal("50000", Value("DoubleJumpPrice"));

		// Selecting the first character again lets the same purchase go through; 50000 coins
		// become 0.
		Run("tap UIScreenManager Show CharacterSelection\ntap CharacterSelection ButtonLeft\nframes 20\ntap UIScreenManager Show Shop");
		Run("tap Shop BuyDoubleJump");
		Assert.Equal("0", Value("GoldCoins"));
		// The value pairs an equipped flag with the button text; a bought skill starts unequipped.
		Assert.Equal("False|EQUIP", Value("DoubleJumpPrice"));
		// Later taps toggle between equipped and unequipped and write the choice to the
		// EquipedSkill pref at no cost, as GoldCoins stays at 0.
		Run("tap Shop BuyDoubleJump");
		Assert.Equal("True|UNEQUIP", Value("DoubleJumpPrice"));
		Assert.Equal("DoubleJump", PlayerPrefs.GetString("EquipedSkill"));
		Run("tap Shop BuyDoubleJump");
		Assert.Equal("False|EQUIP", Value("DoubleJumpPrice"));
		Assert.Equal("None", PlayerPrefs.GetString("EquipedSkill"));
		Assert.Equal("0", Value("GoldCoins"));
		// Equipping DoubleJump and then selecting the other character replaces the equipped skill
		// with that character's own, and DoubleJump shows as unequipped again.
		Run("tap Shop BuyDoubleJump\ntap UIScreenManager Show CharacterSelection\ntap CharacterSelection ButtonRight\nframes 20\ntap UIScreenManager Show Shop");
		Assert.Equal("CosmicCharge", PlayerPrefs.GetString("EquipedSkill"));
		Assert.Equal("False|EQUIP", Value("DoubleJumpPrice"));
		NoErrors();
	}

	[Fact]
	public void Job15_CharacterSelectionBuysACharacterAndACostumeTheMenuShows()
	{
		// 100 coins pay for the 60-coin character and the 30-coin costume, leaving 10, short of
		// the 90-coin character tried after them.
		Start(Prefs("Item/Coins", "i:100"));
		Run("tap UIScreenManager Show CharacterSelection\ntap CharacterSelection ButtonRight\nframes 20");
		// The selection value joins a character's name and description with "|".
		Assert.Equal("Cosmo|Cosmo runs the streets.", Value("CharacterSelection"));
		Assert.Equal("60", Value("CharacterPrice"));
		Run("tap CharacterSelection BuyButton");
		Assert.Equal("UNLOCKED", Value("CharacterPrice"));
		Assert.Equal("40", Value("GoldCoins"));

		// With the costume toggle on, ButtonRight moves through costumes instead of characters,
		// and the value shows the costume name alone.
		Run("toggle CostumeToggle on\ntap CharacterSelection ButtonRight");
		Assert.Equal("Team jersey", Value("CharacterSelection"));
		Assert.Equal("30", Value("CharacterPrice"));
		Run("tap CharacterSelection BuyButton");
		Assert.Equal("UNLOCKED", Value("CharacterPrice"));
		Assert.Equal("10", Value("GoldCoins"));

		// Back in character mode the next character costs 90; the buy opens a dialog and the 10
		// coins are kept.
		Run("toggle CharacterToggle on\ntap CharacterSelection ButtonRight\nframes 20\ntap CharacterSelection BuyButton");
		Assert.Equal("90", Value("CharacterPrice"));
		Assert.Equal("MessageDialog", TopScreen);
		Assert.Equal("10", Value("GoldCoins"));

		// After 31 frames back on the menu, its character spot shows the bought character with
		// costume index 1, not the unaffordable one browsed last.
		Run("tap UIScreenManager Show MainMenu\nframes 31");
		Assert.Equal("MainMenu", TopScreen);
		var shown = GameObject.Find("MainMenu").transform.Find("CharacterSpot").GetComponentInChildren<CharacterSkinManager>();
		Assert.Equal("Cosmo", shown.GetCharacterName());
		Assert.Equal(1, shown.SkinIndex);
		NoErrors();
	}

	[Fact]
	public void Job16_CoinBundlesAreUnpaidUntilThePurchaseCompletes()
	{
		Start();
		Run("tap UIScreenManager Show PurchaseCoins");
		// The coin counts of both bundles match tiers 1 and 4 of the coin table in the rule tests.
		Assert.Equal(new[] { "2500", "$0.99", "50000", "$9.99" }, new[] { "StandardBundleCoins", "StandardBundlePrice", "SupremePackageCoins", "SupremePackagePrice" }.Select(Value));
		Run("tap PurchaseCoins BuyStandard");
		Assert.Equal("Do you want to purchase this item?", Dialog);
		// Confirming only starts a purchase; with no completion the dialog reports a failed
		// transaction and no coins are added.
		Run("tap MessageDialog RunAction");
		Assert.Equal("MessageDialog", TopScreen);
		Assert.Equal("An error occured with your transaction!", Dialog);
		Assert.Equal("0", Value("GoldCoins"));

		Run("tap PurchaseCoins BuySupreme\ntap MessageDialog RunAction");
		// The completion event for the tier-4 product is raised directly; one frame later its
		// 50000 coins arrive, skin 2 and background 1 are appended to the unlock lists and the
		// package purchase is logged for analytics.
		InAppPlugin.Instance.OnPurchaseCompleteEvent("com.example.runner.coins_tier4");
		Run("frames 1");
		Assert.Equal("50000", Value("GoldCoins"));
		Assert.Equal("0|2", PlayerPrefs.GetString("UnlockedSkins"));
		Assert.Equal("0|1", PlayerPrefs.GetString("UnlockedBackgrounds"));
		Assert.Contains("purchase-supreme-package", TSPlugin.loggedEvents);
		NoErrors();
	}

	[Fact]
	public void Job17_SettingsSaveTheVolumesShowTheCreditsAndSayWhenOffline()
	{
		Start();
		Run("tap UIScreenManager Show Settings\nslide MusicSlider 0.3\nslide SfxSlider 0.6");
		// The sliders write straight to prefs; the third argument compares the floats to three
		// decimal places.
		Assert.Equal(0.3f, PlayerPrefs.GetFloat("BGMVolume"), 3);
		Assert.Equal(0.6f, PlayerPrefs.GetFloat("SFXVolume"), 3);
		Assert.Equal("Login to Facebook", Text("Settings/Main/LoginText"));

		// Credits and the main panel are swapped children of the Settings object; Escape swaps
		// them back without leaving Settings.
		Run("tap Settings ShowCreditsSubScreen");
		Assert.True(Active("Settings/Credits"));
		Assert.False(Active("Settings/Main"));
		Run("key Escape");
		Assert.True(Active("Settings/Main"));
		Assert.False(Active("Settings/Credits"));
		Assert.Equal("Settings", TopScreen);

		// With the network off both the globe subscreen and the Facebook login are refused; their
		// messages differ only by the final full stop, and each is compared exactly.
		Run("net off\ntap Settings ShowGlobeSubScreen");
		Assert.Equal("You have no internet connection", Dialog);
		Run("frames 60\nkey Escape\nframes 2\ntap Settings LoginToFacebook");
		Assert.Equal("You have no internet connection.", Dialog);
		Assert.Equal("Login to Facebook", Text("Settings/Main/LoginText"));
		NoErrors();
	}

	[Fact]
	public void Job17_SettingsLoginLabelsFollowTheLoginWhileShown()
	{
		Start();
		Run("tap UIScreenManager Show Settings");
		// The login dialog cancelled: the SDK answers signed out, and nobody is logged in.
		Engine.Invoke(FacebookObjectAdapter.Instance, "OnFBLogin", new FBResult("{\"is_logged_in\":false}"));
		// One frame lets Settings refresh its labels from the login state.
		Run("frames 1");
		Assert.Equal("Login to Facebook", Text("Settings/Main/LoginText"));
		Assert.Equal("", Text("Settings/Main/UserName"));

		// A tap while logged out logs in and fills the user name label with a "User: " prefix; the
		// next tap logs out and clears it.
		Run("tap Settings LoginToFacebook");
		Assert.Equal("Logout from Facebook", Text("Settings/Main/LoginText"));
		Assert.Equal("User: Juan Dela Cruz", Text("Settings/Main/UserName"));
		Run("tap Settings LoginToFacebook");
		Assert.Equal("Login to Facebook", Text("Settings/Main/LoginText"));
		Assert.Equal("", Text("Settings/Main/UserName"));
		NoErrors();
	}

	[Fact]
	public void Job18_FacebookRewardsInvitesTheLikeAndAPostedHighScoreOnce()
	{
		Start(Prefs("hasplayedtutorial", "i:1"));
		Run("tap ApplicationMain InviteFriendsFacebook");
		Assert.Equal("You are not logged in to Facebook!", Dialog);
		// Each refusal dialog is closed with Escape after 60 frames; the login is tried with the
		// network off, and the network is turned back on before the real login.
		Run("frames 60\nkey Escape\nframes 2\nnet off\ntap FacebookGameHandler Login");
		Assert.Equal("You have no internet connection.", Dialog);
		Run("frames 60\nkey Escape\nnet on\nframes 60");
		Assert.Equal("0", Value("GoldCoins"));

		// The first successful login brings up the like reward screen and grants 150 coins.
		Run("tap FacebookGameHandler Login");
		Assert.Equal("LikeReward", TopScreen);
		Assert.Equal("150", Value("GoldCoins"));
		// After a suspend and resume, two invite taps raise coins from 150 to 300, so the pair
		// adds 150 in total.
		Run("frames 60\nkey Escape\nsuspend\nresume\ntap ApplicationMain InviteFriendsFacebook\ntap ApplicationMain InviteFriendsFacebook");
		Assert.Equal("300", Value("GoldCoins"));

		// The check looks only for the logged OpenURL line of the Facebook page.
		Run("tap ApplicationMain LikeUsFacebook");
		Assert.Contains("OpenURL https://facebook.com/", Log);

		// The run must set a new high score, since posting that score is what earns the reward.
		PlayToResult();
		Assert.Equal("True", Value("AttainedHighScore"));
		// Coins are read after the run because the run itself collects some; the two posts then
		// add exactly 300 on top.
		int coins = int.Parse(Value("GoldCoins"));
		Run("tap ResultPostScore PostScore\ntap ResultPostScore PostScore");
		Assert.Equal((coins + 300).ToString(), Value("GoldCoins"));

		// Tapped while logged in, the login button logs out, so the invite after it is refused
		// again.
		Run("tap FacebookGameHandler Login\ntap ApplicationMain InviteFriendsFacebook");
		Assert.Equal("You are not logged in to Facebook!", Dialog);
		NoErrors();
	}

	[Fact]
	public void Job19_LeaderboardsTakeTheSignedInHighScoreAndRestoreIt()
	{
		Start(Prefs("hasplayedtutorial", "i:1"));
		// Without a login the leaderboards screen is refused with a dialog.
		Run("tap UIScreenManager Show Leaderboards");
		Assert.Equal("MessageDialog", TopScreen);
		Assert.Equal("Leaderboards is Temporarily Unavailable.", Dialog);
		Run("frames 60\nkey Escape\nframes 60\ntap FacebookGameHandler Login\nframes 60\nkey Escape\nframes 60");

		// The 1200-frame run lasts longer before the crash, and its total becomes the high score.
		PlayToResult(1200);
		string score = Value("GameTotalScore");
		Assert.Equal(score, Value("HighScore"));
		SimpleJSON.JSONNode board = null;
		// The query runs as a coroutine on the leaderboards handler; the loop gives it up to 300
		// frames to call back with the user's entry on board "1".
		LeaderboardsHandler.Instance.StartCoroutine(LeaderboardCalls.QueryUserEntries("1", result => board = result));
		for (int i = 0; i < 300 && board == null; i++) Run("frames 1");
		Assert.Equal(score, board["userscore"].Value);
		// The global board holds every player's entry, not only the signed-in user's.
		var other = new WWW("http://leaderboard.example/ManilaRush/leaderboards/postlb.php?leaderboard_id=1&facebook_id=1000000000009&score=7");
		// No coroutine waits on this request, so it is given real time, not frames.
		for (int i = 0; i < 300 && !other.isDone; i++) System.Threading.Thread.Sleep(10);
		// Once the other entry is posted, the global board is reloaded and polled for up to 300
		// frames until it reports a refresh.
		LeaderboardsHandler.Instance.UpdateLeaderboardsData();
		for (int i = 0; i < 300 && !LeaderboardsHandler.Instance.IsNeedRefresh("Global"); i++) Run("frames 1");
		// Global entries are read as "id|score" strings.
		Assert.Contains("1000000000009|7", LeaderboardsHandler.Instance.GetLeaderboardsData("Global"));

		// From the menu the login button logs out and the shown high score drops to 0; logging in
		// again brings back the earlier score.
		Run("tap Result MainMenu\nframes 5\ntap FacebookGameHandler Login");
		Assert.Equal("0", Value("HighScore"));
		Run("tap FacebookGameHandler Login");
		Assert.Equal(score, Value("HighScore"));
		NoErrors();
	}

	[Fact]
	public void Job22_EveryEventOfASessionReachesTheAnalyticsPlugin()
	{
		// The prefs give an old last-session date, two sessions, 150 coins for the day and 500
		// coins, so the opening events fall in the "2" session bucket and the 101-200 day-coins
		// bucket, and a heart can be bought.
		Start(Prefs("LastSessionDate", "s:1/1/2000", "SessionCount", "i:2", "CoinsPerDay", "i:150", "Item/Coins", "i:500"));
		Run("tap UIScreenManager Show Shop\ntap Shop BuyHeart\nkey Escape\nframes 60");
		// The run dies once, is revived and then dies again.
		Run("tap MainMenu Play\nkey Escape\nframes 500\nhit car\nframes 150\ntap Revive Revive\nframes 400\nhit car\nframes 450");
		Assert.Equal("Result", TopScreen);
		// The list is compared in order: one equip and cause-of-death pair per death with the
		// revive between them, and the per-run time, distance and coin buckets only at the end.
		Assert.Equal(new[] { "sessions-per-day-2", "day-coins-per-run-101-200", "purchase-heart", "tutorial-played", "equip-none", "cause-of-death-car",
			"revive", "equip-none", "cause-of-death-car", "time-per-run-1-20", "distance-per-run-81-100", "coins-per-run-1-100" }, TSPlugin.loggedEvents);
		NoErrors();
	}

	[Fact]
	public void Job23_EachInterstitialRequestBlocksTheScreenThenCarriesOn()
	{
		// With Milage preset to 3 the blocker is the top screen right after start, and the menu
		// returns 30 frames later.
		Start(Prefs("hasplayedtutorial", "i:1", "Milage", "i:3", "Item/Coins", "i:500"), 75);
		Assert.Equal("ScreenBlocker", TopScreen);
		Run("frames 30");
		Assert.Equal("MainMenu", TopScreen);

		// Leaving the shop after a purchase raises the blocker again for the same 30 frames.
		Run("tap UIScreenManager Show Shop\ntap Shop BuyHeart\nkey Escape");
		Assert.Equal("ScreenBlocker", TopScreen);
		Run("frames 30");
		Assert.Equal("MainMenu", TopScreen);

		// A restart from Pause past milage 3: the blocker replaces Pause and the run, then the new run shows alone.
		Run("tap MainMenu Play\nframes 400\ntap InGame Pause\ntap Pause Restart");
		// Screens lists the whole stack, so these checks also show that Pause and the old run are
		// gone rather than covered.
		Assert.Equal("screens: ScreenBlocker", Screens);
		Run("frames 30");
		Assert.Equal("screens: InGame", Screens);
		// A later pause and resume leaves only the run, no log line contains "cannot:", and Milage
		// has been reset to 0.
		Run("frames 300\ntap InGame Pause\ntap Pause Resume");
		Assert.Equal("screens: InGame", Screens);
		Assert.DoesNotContain("cannot:", Log);
		Assert.Equal(0, PlayerPrefs.GetInt("Milage"));
		NoErrors();
	}
}
