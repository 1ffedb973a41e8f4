// The main_menu scene: the managers, the services and the menu's screens; the in-game scene: the screens of a run.
using UnityEngine;

public static class MenuScene
{
	public static void Build(GameObject gameplayPrefab)
	{
		// Registries the UI adds itself to on Awake, and the services
		Add<UIDataManager>(Obj("UIDataManager"));
		Add<UIVisibilityManager>(Obj("UIVisibilityManager"));
		Add<UICustomManager>(Obj("UICustomManager"));
		Add<BackButtonActionManager>(Obj("BackButtonActionManager"));
		Add<LeaderboardsHandler>(Obj("LeaderboardsHandler"));
		var facebook = Obj("FacebookGameHandler");
		Add<FacebookObjectAdapter>(facebook, new { inviteTitle = "Invite friends", inviteMessage = "Run the streets with me!" });
		Add<FacebookGameHandler>(facebook);
		var plugins = Obj("TSPlugin");
		Add<TSManilaRush>(plugins);
		Add<PluginStarter>(plugins);
		Add<ChartboostHandler>(Obj("ChartboostHandler"));

		// The UI root: its panel, the camera's listener, ApplicationMain and the menu background, widened on a wide screen
		var ui = Obj("UI Root");
		var listener = Add<AudioListener>(Obj("Camera", ui));
		Add<ApplicationMain>(Obj("ApplicationMain"), new { gameplayManagerPrefab = gameplayPrefab, audioListener = listener, versionNumber = "1.0.0" });
		var background = Obj("Background", ui);
		Add<DefaultUIVisibility>(background, new { visibilityID = "Background" });
		Add<AdjustWigdetToScreenWidth>(background, new { panel = Add<UIPanel>(ui), widget = Add<UITexture>(background, new { mWidth = 2048, mHeight = 1536 }), aspectRatio = 4f / 3f });

		// The screens, each named as the code shows it; UIAssembler adds those of a run from the in-game scene
		Add<UIAssembler>(Obj("UIAssembler"));
		MainMenu(ui);
		Shop(ui);
		PurchaseCoins(ui);
		Settings(ui);
		var tutorial = Obj("Tutorial", ui);
		var pages = new[] { Obj("Page1", tutorial), Obj("Page2", tutorial), Obj("Page3", tutorial) };
		for (int i = 0; i < pages.Length; i++) Label(pages[i], "Title", text: "How to play " + (i + 1) + "/3");
		AddScreen<TutorialScreen>(tutorial, true, false, new { tutorialPages = pages,
			nextButton = Obj("NextButton", tutorial), backButton = Obj("BackButton", tutorial) });
		var dialog = Obj("MessageDialog", ui);
		AddScreen<MessageDialogScreen>(dialog, true, false, new { label = Label(dialog, "Message"), yesButton = Obj("YesButton", dialog), noButton = Obj("NoButton", dialog), okButton = Obj("OkButton", dialog) });
		AddScreen<ScreenBlockerScreen>(Obj("ScreenBlocker", ui), false, false);
		var leaderboards = Obj("Leaderboards", ui);
		Label(leaderboards, "Rank", "PlayerRank");
		Label(leaderboards, "Score", "PlayerScore");
		Label(leaderboards, "HighScore", "HighScore");
		AddScreen<LeaderboardsScreen>(leaderboards, false, false);
		CharacterSelection(ui);
		AddScreen<DefaultUIScreen>(Obj("LikeReward", ui), true, false);
		AddScreen<CoinOpportunitiesScreen>(Obj("CoinOpportunities", ui), false, false);

		// Screens register on Start; the manager wakes after them so CharacterSelection's OnEnable at load skips its dialog call
		Add<UIScreenManager>(Obj("UIScreenManager"));
	}

	// The in-game scene (UIAssembler.SCENE_IN_GAME): the screens of a run.
	public static void BuildInGame()
	{
		var ui = Obj("UI Root");
		AddScreen<LoadingScreen>(Obj("Loading", ui), false, true);
		InGame(ui);
		AddScreen<PauseScreen>(Obj("Pause", ui), true, false);
		Revive(ui);
		Result(ui);
	}

	static void MainMenu(GameObject ui)
	{
		var menu = Obj("MainMenu", ui);
		Label(menu, "Coins", "GoldCoins");
		Label(menu, "HighScore", "HighScore");
		var version = Label(menu, "Version");
		Add<VersionPrinter>(version.gameObject, new { label = version });
		AddScreen<MainMenuScreen>(menu, false, true, new { facebookButton = PostScore(menu, "MenuPostScore", false), characterContainer = Obj("CharacterSpot", menu) });
	}

	static void InGame(GameObject ui)
	{
		var game = Obj("InGame", ui);
		var countdown = Obj("CountdownTimer", game);
		var showClip = new AnimationClip("countdown_show", 0.25f);
		var hideClip = new AnimationClip("countdown_hide", 0.5f);
		Add<AnimatingUIVisibility>(countdown, new { visibilityID = "CoundownTimer", anim = Add<Animation>(countdown, new { clips = new[] { showClip, hideClip } }), showClip, hideClip, hideAfterAnimation = true });
		Label(countdown, "Countdown", "GameCountdown");
		var prestart = Obj("PrestartPowerup", game);
		Add<DefaultUIVisibility>(prestart, new { visibilityID = "PrestartPowerup" });
		var headstart = Button(prestart, "HeadstartButton");
		Add<ButtonDisablerUIData>(headstart.gameObject, new { dataName = "HeadStartCount", imageButton = headstart });
		var multiplier = Button(prestart, "MultiplierButton");
		Add<ButtonDisablerUIData>(multiplier.gameObject, new { dataName = "MultiplierCount", imageButton = multiplier });
		var heart = Obj("GameHeart", game);
		Add<DefaultUIVisibility>(heart, new { visibilityID = "GameHeart" });
		Label(heart, "Hearts", "HeartCount");
		var meter = Obj("PowerupMeter", game);
		Add<DefaultUIVisibility>(meter, new { visibilityID = "PowerupMeter" });
		Add<RunnerAbilityCountdownCustom>(meter, new { bar = Sprite(meter, "Bar"), abilityIcon = Sprite(meter, "Icon"), beadCount = 10, beadHeight = 10,
			greenSprite = "meter_green", yellowSprite = "meter_yellow", redSprite = "meter_red" });
		var distance = Obj("DistanceCoins", game);
		Add<RunnerDistanceCoinsCustom>(distance, new { distance = Label(distance, "Distance"), coins = Label(distance, "Coins") });
		var gauge = Obj("Multiplier", game);
		Add<RunnerMultiplierCustom>(gauge, new { fillSprite = Sprite(gauge, "Fill"), multiplierLabel = Label(gauge, "Value"), emphasisAnimator = Add<Animator>(gauge) });
		var ability = Obj("AbilityButton", game);
		Add<RunnerAbilityUseButtonCustom>(ability, new { cooldownSprite = Sprite(ability, "Cooldown"), cooldownSpriteBG = Sprite(ability, "CooldownBG"),
			imageButton = Button(ability, "Button"), autoLabel = Label(ability, "Auto", text: "AUTO") });
		AddScreen<InGameScreen>(game, false, true);
	}

	static void Revive(GameObject ui)
	{
		var revive = Obj("Revive", ui);
		var container = Obj("Container", revive);
		Label(container, "Hearts", "HeartCount");
		Label(container, "RestartCount", "RestartCount");
		Label(container, "HeartPrice", "HeartPrice");
		var button = Obj("ReviveButton", container);
		Add<BoxCollider>(button);
		AddScreen<ReviveScreen>(revive, false, false, new { reviveDuration = 5f, container, fillTimer = Sprite(container, "Timer"), reviveButton = Add<UIButton>(button) });
	}

	static void Result(GameObject ui)
	{
		var result = Obj("Result", ui);
		Label(result, "Score", "GameTotalScore");
		Label(result, "Distance", "GameDistanceTravelled");
		Label(result, "Coins", "GameCoinsCollected");
		Label(result, "HighScore", "HighScore");
		var flag = Obj("HighScoreFlag", result);
		Add<ActivatedUIData>(flag, new { dataName = "AttainedHighScore", activateObject = Label(flag, "NewHighScore", text: "NEW HIGH SCORE").gameObject });
		AddScreen<ResultScreen>(result, false, false, new { facebookButton = PostScore(result, "ResultPostScore", true) });
	}

	static void Shop(GameObject ui)
	{
		var shop = Obj("Shop", ui);
		Label(shop, "Coins", "GoldCoins");
		foreach (var item in new[] { "HeadStart", "Multiplier", "Heart" })
		{
			Price<PriceUIData>(shop, item, item + "Price");
			Label(shop, item + "Count", item + "Count");
		}
		foreach (var upgrade in new[] { "ItemSpawner", "Agila", "ScoreBooster", "PiggyBank", "GravityShoes" })
		{
			Price<PriceUIData>(shop, upgrade + "Upgrade", upgrade + "UpgradePrice");
			var level = Obj(upgrade + "Level", shop);
			Add<UpgradeUIData>(level, new { dataName = upgrade + "UpgradeCount", upgradeIndex = new[] { Obj("Level1", level), Obj("Level2", level), Obj("Level3", level) } });
		}
		foreach (var skill in new[] { "DoubleJump", "SlowTime", "PowerUpExtender", "ScoringMachine" })
			Price<PriceEquipUIData>(shop, skill, skill + "Price", new { buttonEquiped = "button_equiped", buttonPressedEquiped = "button_equiped_pressed",
				buttonNormal = "button_normal", buttonPressedNormal = "button_normal_pressed" });
		AddScreen<ShopScreen>(shop, false, false, new { blackBG = Sprite(shop, "BlackBG").gameObject });
	}

	static void PurchaseCoins(GameObject ui)
	{
		var purchase = Obj("PurchaseCoins", ui);
		Label(purchase, "Coins", "GoldCoins");
		foreach (var bundle in new[] { "StandardBundle", "MegaBundle", "PremiumPackage", "SupremePackage" })
		{
			Label(purchase, bundle + "Coins", bundle + "Coins");
			Label(purchase, bundle + "Price", bundle + "Price");
		}
		AddScreen<PurchaseCoinsScreen>(purchase, false, false, new { blackBG = Sprite(purchase, "BlackBG").gameObject });
	}

	static void Settings(GameObject ui)
	{
		var settings = Obj("Settings", ui);
		var main = Obj("Main", settings);
		var music = Add<UISlider>(Obj("MusicSlider", main));
		var sfx = Add<UISlider>(Obj("SfxSlider", main));
		var credits = Obj("Credits", settings);
		Label(credits, "Title", text: "Credits");
		var screen = AddScreen<SettingsScreen>(settings, false, false, new { musicSlider = music, sfxSlider = sfx, loginText = Label(main, "LoginText"), userNameText = Label(main, "UserName"),
			cheatButton = Obj("CheatButton", main), loginFacebookButton = Obj("LoginFacebookButton", main), mainSubScreen = main, creditsSubScreen = credits });
		music.onChange.Add(new EventDelegate(screen, "ChangeMusicVolume"));
		sfx.onChange.Add(new EventDelegate(screen, "ChangeSfxVolume"));
	}

	static void CharacterSelection(GameObject ui)
	{
		var select = Obj("CharacterSelection", ui);
		var description = Obj("Description", select);
		Add<CharacterSelectionDescriptionUIData>(description, new { dataName = "CharacterSelection", characterName = Label(description, "Name"),
			characterDescription = Label(description, "Description"), costumeDescription = Label(description, "Costume") });
		Price<PriceUIData>(select, "Buy", "CharacterPrice");
		Label(select, "Coins", "GoldCoins");
		var swipeCamera = Add<Camera>(Obj("SwipeCamera", select));
		swipeCamera.enabled = false;
		var character = Add<UIToggle>(Obj("CharacterToggle", select), new { group = 1 });
		var costume = Add<UIToggle>(Obj("CostumeToggle", select), new { group = 1 });
		var screen = AddScreen<CharacterSelectionScreen>(select, false, false, new { characterDataResources = "Characters", container = Obj("Characters", select).transform, swipeCamera,
			lockSprite = Sprite(select, "Lock"), buttonLeft = Sprite(select, "ButtonLeft"), buttonRight = Sprite(select, "ButtonRight"), costumeToggle = costume, characterToggle = character });
		costume.onChange.Add(new EventDelegate(screen, "ToggleCharacterSkinSelection"));
	}

	static T AddScreen<T>(GameObject go, bool modal, bool root, object fields = null) where T : UIScreenManager.UIScreen
	{
		var screen = Add<T>(go, new { screenName = go.name, isModal = modal, isRootScreen = root });
		if (fields != null) global::Build.Set(screen, fields);
		return screen;
	}

	// A price row: the UIData (PriceUIData or PriceEquipUIData) with its price, coin icon, message and button.
	static void Price<T>(GameObject parent, string name, string key, object extra = null) where T : UIDataManager.UIData
	{
		var row = Obj(name, parent);
		var data = Add<T>(row, new { dataName = key, priceLabel = Label(row, "Price"), coinIcon = Sprite(row, "CoinIcon").gameObject, buttonMessage = Label(row, "Message"), button = Button(row, "Button") });
		if (extra != null) global::Build.Set(data, extra);
	}

	static GameObject PostScore(GameObject parent, string name, bool resultScreen)
	{
		var button = Obj(name, parent);
		Add<FacebookPostScoreButton>(button, new { resultScreen });
		return button;
	}

	// A label, showing the UIDataManager value of key when one is given, or a fixed text.
	static UILabel Label(GameObject parent, string name, string key = null, string text = "")
	{
		var label = Add<UILabel>(Obj(name, parent));
		label.text = text;
		if (key != null) Add<DefaultUIData>(label.gameObject, new { dataName = key, label });
		return label;
	}

	static UISprite Sprite(GameObject parent, string name) { return Add<UISprite>(Obj(name, parent)); }

	static UIImageButton Button(GameObject parent, string name)
	{
		var go = Obj(name, parent);
		Add<UISprite>(go);
		Add<BoxCollider>(go);
		return Add<UIImageButton>(go);
	}

	static GameObject Obj(string name, GameObject parent = null) { return global::Build.Obj(name, parent); }
	static T Add<T>(GameObject go, object fields = null) where T : Component { return global::Build.Add<T>(go, fields); }
}
