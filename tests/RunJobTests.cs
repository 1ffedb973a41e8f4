// Jobs 1 to 11, 20 and 21: the start, the tutorial, a run and its controls, coins, power-ups, skills, boosts,
// crash and revive, results, pause, back navigation and progress kept across a restart, driven by host commands.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class RunJobTests : GameTest
{
	// Starts with the tutorial seen and that progress, taps Play and runs to GO.
	void Go(params string[] pairs)
	{
		Restart(Prefs(new[] { "hasplayedtutorial", "i:1" }.Concat(pairs).ToArray()));
		// 330 frames reach GO: Job03 counts 150 frames to "3" and 60 more to each of "2", "1" and
		// "GO!".
		Run("tap MainMenu Play\nframes 330");
	}

	// A new process: the static state put back as at load (the base class's own reset), then the host started on the file.
	void Restart(string file)
	{
		Restore();
		Start(file);
	}

	/// <summary>
	/// GameObject.Find returns only active objects, so these getters throw while the ability button
	/// is hidden; the tests read them only while it shows.
	/// </summary>
	static UIImageButton AbilityButton { get { return GameObject.Find("AbilityButton").transform.Find("Button").GetComponent<UIImageButton>(); } }
	static float Cooldown { get { return GameObject.Find("AbilityButton").transform.Find("Cooldown").GetComponent<UISprite>().fillAmount; } }
	/// <summary>
	/// True only while an object of that name is active.
	/// </summary>
	static bool Shown(string name) { return GameObject.Find(name) != null; }
	static Transform Runner { get { return GameplayManager.Instance.PlayerTransform; } }
	static float Speed { get { return Runner.parent.GetComponent<LineRunner>().GetSpeed(); } }

	// Runs on until an item of the tag lies ahead (the spawners place power-ups at random), then picks it up.
	void PickUp(string tag)
	{
		// Checks every 10 frames, for up to 10,000 frames, for an item of the tag ahead of the
		// runner. If none appears, the pickup is still sent, and a refusal fails the assert that
		// follows.
		for (int i = 0; i < 1000 && !Object.FindObjectsOfType<ItemCollisonHandler>().Any(c => c.tag == tag && c.transform.position.z > Runner.position.z); i++)
			host.Frames(10);
		Run("pickup " + tag);
		Assert.DoesNotContain("cannot: pickup", Log);
	}

	[Fact]
	public void Job01_StartShowsTheMenuWithTheSavedProgressAndLogsTheDay()
	{
		Start(Prefs("Item/Coins", "i:120", "HighScore", "i:450", "Item/Heart", "i:2", "SelectedCharacter", "s:Maria", "UnlockedCharacters", "s:Miguel|Maria",
			"LastSessionDate", "s:1/1/2000", "SessionCount", "i:2", "CoinsPerDay", "i:150"));
		Assert.Equal("MainMenu", TopScreen);
		Assert.Equal("120", Text("MainMenu/Coins"));
		Assert.Equal("450", Text("MainMenu/HighScore"));
		Assert.Equal("2", Value("HeartCount"));
		Assert.Equal("500", Value("HeartPrice"));
		Assert.Equal("1.0.0", Text("MainMenu/Version"));
		Assert.Equal("Maria(Clone)", GameObject.Find("CharacterSpot").transform.Cast<Transform>().Single().name);
		Assert.Contains(Object.FindObjectsOfType<AudioSource>(), a => a.isPlaying && a.clip.name == "music_mainBgm");
		// A session count of 2 and 150 coins for the day are expected to be logged as
		// sessions-per-day-2 and the bucket 101–200.
		Assert.Equal(new[] { "sessions-per-day-2", "day-coins-per-run-101-200" }, TSPlugin.loggedEvents);
		Clean();
	}

	[Fact]
	public void Job02_FirstPlayShowsTheTutorialWhoseLeavingStartsTheRunAndLaterPlaysStartAtOnce()
	{
		Start();
		Run("tap MainMenu Play");
		Assert.Equal("Tutorial", TopScreen);
		Assert.True(Shown("Page1"));
		Run("tap Tutorial NextPage\ntap Tutorial NextPage");
		// Two NextPage taps reach page 3, where only the back button remains; Escape there leaves
		// the tutorial into Loading.
		Assert.True(Shown("Page3") && Shown("BackButton"));
		Assert.False(Shown("Page1") || Shown("Page2") || Shown("NextButton"));
		Run("key Escape\nframes 2");
		Assert.Equal("Loading", TopScreen);
		// Leaving a run through pause needs the dialog's confirm. The next Play skips the
		// tutorial, which is logged once.
		Run("frames 320\ntap InGame Pause\ntap Pause MainMenu\ntap MessageDialog RunAction\nframes 60");
		Assert.Equal("MainMenu", TopScreen);
		Run("tap MainMenu Play");
		Assert.Equal("Loading", TopScreen);
		Assert.Equal(new[] { "tutorial-played" }, TSPlugin.loggedEvents.Where(e => e.StartsWith("tutorial")));
		Clean();
	}

	[Fact]
	public void Job03_ARunCountsDownThenRunsFasterOverNewSegmentsWithObstaclesAndCoins()
	{
		Start(Prefs("hasplayedtutorial", "i:1"));
		Run("tap MainMenu Play");
		Assert.Equal("Loading", TopScreen);
		// The Select is lazy, so each step's frames run only as ToArray walks it, in order, before
		// each read.
		var counts = new[] { "3", "2", "1", "GO!" }.Select(c => { host.Frames(c == "3" ? 150 : 60); return Value("GameCountdown"); });
		Assert.Equal(new[] { "3", "2", "1", "GO!" }, counts.ToArray());
		Assert.Equal("InGame", TopScreen);
		Assert.Equal("GO!", Text("InGame/CountdownTimer/Countdown"));
		Run("frames 31");
		// The countdown hides 31 frames after GO, with the run at speed 5.
		Assert.False(Shown("CountdownTimer"));
		Assert.Equal(5f, Speed);
		Run("frames 4200");
		Assert.InRange(int.Parse(Text("InGame/DistanceCoins/Distance").TrimEnd('m')), 900, 1100);
		// After 4200 more frames the run has covered 900 to 1100 m and sped up to about 7.
		Assert.InRange(Speed, 7f, 7.1f);
		float z = Runner.position.z;
		var segments = Object.FindObjectsOfType<ObstacleSegment>().Select(o => o.transform.position.z)
			.Concat(Object.FindObjectsOfType<LevelSegment>().Select(o => o.transform.position.z)).ToList();
		// Every segment lies within 20 units of the runner and some lie ahead, so old segments are
		// gone and new ones have been placed.
		Assert.All(segments, s => Assert.InRange(s, z - 20, z + 20));
		Assert.Contains(segments, s => s > z);
		Assert.Contains(Object.FindObjectsOfType<Collider>(), c => new[] { "car", "barrier", "manhole" }.Contains(c.tag) && c.transform.position.z > z);
		Assert.Contains(Object.FindObjectsOfType<ItemCollisonHandler>(), c => c.tag == "Coin" && c.transform.position.z > z);
		Crash();
		Assert.True(int.Parse(Value("GameTotalScore")) >= int.Parse(Value("GameDistanceTravelled")));
		Assert.True(int.Parse(Value("GameDistanceTravelled")) > 900);
		Clean();
	}

	[Fact]
	public void Job03_TheMmdaFollowsTheRunnersLanePausesWithTheGameAndKillsOnAHit()
	{
		Go();
		MMDABehaviour mmda = null;
		for (int i = 0; i < 1000 && mmda == null; i++)
		{
			host.Frames(10);
			// Takes the first MMDA more than 2 units ahead of the runner, checking every 10
			// frames.
			mmda = Object.FindObjectsOfType<MMDABehaviour>().FirstOrDefault(m => m.transform.position.z > Runner.position.z + 2);
		}
		var animator = mmda.GetComponent<Animator>();
		Run("key LeftArrow\nframes 3");
		// A lane change sets its Direction to -1 within 3 frames, and 17 frames later it stands at
		// the runner's x.
		Assert.Equal(-1f, animator.GetFloat("Direction"));
		Run("frames 17");
		Assert.Equal(Runner.position.x, mmda.transform.position.x, 3);
		Run("tap InGame Pause");
		Assert.Equal(0f, animator.speed);
		// Pause sets its animator speed to 0; 250 frames after the resume, the speed is back to 1.
		Run("tap Pause Resume\nframes 250");
		Assert.Equal(1f, animator.speed);
		Run("hit mmda");
		Assert.Equal("Revive", TopScreen);
		Assert.Contains("cause-of-death-mmda", TSPlugin.loggedEvents);
		Assert.False(mmda.collider.enabled);
		Clean();
	}

	[Fact]
	public void Job04_KeysAndSwipesChangeLaneJumpAndDuck()
	{
		Go();
		var body = Runner;
		var animator = body.GetComponentInChildren<Animator>();
		Run("key LeftArrow\nframes 20\nkey LeftArrow\nframes 20");
		// Lanes sit 0.625 apart. Two lefts from the middle stop at -0.625, while two rights in one
		// frame both apply and cross to 0.625.
		Assert.Equal(-0.625f, body.localPosition.x);
		Run("key RightArrow\nkey RightArrow\nframes 30");
		Assert.Equal(0.625f, body.localPosition.x);
		Run("swipe left\nframes 20");
		Assert.Equal(0f, body.localPosition.x);
		Run("swipe right\nframes 20");
		Assert.Equal(0.625f, body.localPosition.x);
		Run("key UpArrow");
		Assert.False(animator.GetBool("OnGround"));
		// A jump sets an upward velocity of 7, and hitting the ground restores OnGround.
		Assert.Equal(7f, body.GetComponent<Rigidbody>().velocity.y);
		Run("hit Ground");
		Assert.True(animator.GetBool("OnGround"));
		Run("key DownArrow");
		// Ducking drops the collider height from 1 to 0.4. A jump stands the runner back up, and
		// ducking in the air also pulls it down at -3.5.
		Assert.Equal(0.4f, body.GetComponent<CapsuleCollider>().height);
		Run("frames 60\nswipe up");
		Assert.Equal(1f, body.GetComponent<CapsuleCollider>().height);
		Assert.False(animator.GetBool("OnGround"));
		Run("swipe down");
		Assert.Equal(0.4f, body.GetComponent<CapsuleCollider>().height);
		Assert.Equal(-3.5f, body.GetComponent<Rigidbody>().velocity.y);
		Clean();
	}

	[Fact]
	public void Job05_CoinsAddThreeFillTheGaugeAndRaiseTheMultiplierAndDoubleUnderDoubleScore()
	{
		Go("Item/Coins", "i:10");
		Run("pickup Coin");
		Assert.Equal("13", Value("GoldCoins"));
		Assert.Equal("3", Text("InGame/DistanceCoins/Coins"));
		// One coin adds 3 to gold and to run coins and fills one fortieth of the gauge.
		Assert.Equal(1f / 40, GameObject.Find("Multiplier").transform.Find("Fill").GetComponent<UISprite>().fillAmount, 3);
		Assert.Equal("1x", Text("InGame/Multiplier/Value"));
		int n = 1;
		// n counts every coin picked up, the first one included, so gold is 10 + 3n; the
		// multiplier reaches 2x after 40 to 50 coins.
		for (; n < 60 && Text("InGame/Multiplier/Value") == "1x"; n++) PickUp("Coin");
		Assert.Equal("2x", Text("InGame/Multiplier/Value"));
		Assert.InRange(n, 40, 50);
		Assert.Equal((10 + 3 * n).ToString(), Value("GoldCoins"));
		PickUp("Sun");
		PickUp("Coin");
		// Under double score one coin adds 6, giving gold 16 + 3n and run coins 6 + 3n.
		Assert.Equal((16 + 3 * n).ToString(), Value("GoldCoins"));
		Assert.Equal((6 + 3 * n).ToString(), Text("InGame/DistanceCoins/Coins"));
		Clean();
	}

	[Fact]
	public void Job06_PowerUpsDashMagnetDoubleScoreLowGravityAndHeartWithTheirMeterAndEffects()
	{
		Go("AgilaDurationUpgrade", "i:2", "ItemSpawnRateUpgrade", "i:3");
		PickUp("EnergyDrink");
		// The energy drink sets speed 12, and 330 frames later the dash still holds it.
		Assert.Equal(12f, Speed);
		Assert.True(Shown("PowerupMeter") && Shown("SpeedLines") && Shown("DashShield"));
		var meter = GameObject.Find("PowerupMeter").transform;
		Assert.Equal("powerup_energydrink_icon", meter.Find("Icon").GetComponent<UISprite>().spriteName);
		Run("frames 180");
		Assert.Equal(50, meter.Find("Bar").GetComponent<UISprite>().height);
		Run("frames 150");
		Assert.Equal(12f, Speed);
		var obstacle = Crash();
		Assert.Equal("InGame", TopScreen);
		Assert.False(obstacle.gameObject.activeInHierarchy);
		// A crash during the dash clears the obstacle, ends the dash and keeps the run in game.
		Assert.True(Speed < 12f);
		Assert.False(Shown("PowerupMeter") || Shown("SpeedLines") || Shown("DashShield"));
		var body = Runner.GetComponentInChildren<Renderer>();
		// The renderer turns off within ten frames and is on again 90 frames later.
		Assert.Contains(Enumerable.Range(0, 10).Select(i => { host.Frames(1); return body.enabled; }).ToList(), on => !on);
		Run("frames 90");
		Assert.True(body.enabled);
		PickUp("Piggy");
		Assert.True(Shown("MagnetArea"));
		// The magnet area, double coins and gravity shoes each end within 310 frames.
		Run("frames 310");
		Assert.False(Shown("MagnetArea"));
		PickUp("Sun");
		Assert.True(Shown("DoubleCoins"));
		Run("frames 310");
		Assert.False(Shown("DoubleCoins"));
		PickUp("GravityShoes");
		Assert.Equal(-9.81f / 2, Physics.gravity.y, 3);
		Assert.True(Shown("LeftBoot(Clone)"));
		Run("frames 310");
		Assert.Equal(-9.81f, Physics.gravity.y, 3);
		PickUp("Heart");
		Assert.Equal("1", Value("HeartCount"));
		Assert.True(Shown("GameHeart"));
		Clean();
	}

	[Fact]
	public void Job06_APowerUpPausesPowerUpSpawningUntilItsModifierEnds()
	{
		Go("ItemSpawnRateUpgrade", "i:3");
		PickUp("Sun");
		Run("frames 240");
		// While double score runs, the spawner hands out no items. 70 frames later, with it ended,
		// at least one of 60 requests returns an item.
		Assert.All(Enumerable.Range(0, 60), i => Assert.Null(ItemSpawnerManager.Instance.GetNextItem()));
		Run("frames 70");
		Assert.False(Shown("DoubleCoins"));
		Assert.Contains(Enumerable.Range(0, 60).Select(i => ItemSpawnerManager.Instance.GetNextItem()).ToList(), item => item != null);
		Clean();
	}

	[Fact]
	public void Job07_EquippedSkillsDoubleJumpSlowTimeCosmicChargeExtenderAndScoringMachine()
	{
		Go("HasDoubleJump", "i:1", "EquipedSkill", "s:DoubleJump");
		var body = Runner.GetComponent<Rigidbody>();
		Assert.True(Shown("Auto"));
		Assert.InRange(Cooldown, 0f, 0.1f);
		// The meter starts near 0 and is full after 610 frames. A jump and a duck leave it full,
		// and the next jump empties it with a velocity of 7.
		Run("frames 610\nkey UpArrow\nkey DownArrow");
		Assert.Equal(1f, Cooldown);
		Run("key UpArrow");
		Assert.Equal(7f, body.velocity.y);
		Assert.InRange(Cooldown, 0f, 0.1f);

		Go("HasSlowTime", "i:1", "EquipedSkill", "s:SlowTime");
		// Slow time is not automatic: its button stays disabled until 610 frames. Tapping it sets
		// time scale 0.4, and a lane change returns it to 1.
		Assert.False(Shown("Auto") || AbilityButton.isEnabled);
		Run("frames 610");
		Assert.True(AbilityButton.isEnabled);
		Run("tap AbilityButton ActivateAbility");
		Assert.Equal(0.4f, Time.timeScale);
		Assert.True(Shown("SpeedLines"));
		Run("key LeftArrow");
		Assert.Equal(1f, Time.timeScale);

		Go("SelectedCharacter", "s:Cosmo", "UnlockedCharacters", "s:Miguel|Cosmo", "EquipedSkill", "s:CosmicCharge", "LockedSkill", "i:1");
		Run("frames 610\ntap AbilityButton ActivateAbility");
		Crash();
		Crash();
		Assert.Equal("InGame", TopScreen);
		// Cosmic charge lets the run survive two crashes, at speed 10 and with the Cosmo skin.
		Assert.Equal(10f, Speed);
		Assert.True(Shown("BoosterParticle(Clone)"));
		Assert.StartsWith("Cosmo", Runner.GetComponentsInChildren<CharacterSkinManager>().Single().name);

		Go("HasPowerUpExtender", "i:1", "EquipedSkill", "s:PowerUpExtender", "ItemSpawnRateUpgrade", "i:3");
		// With the extender, the meter reads full while the button stays disabled.
		Assert.Equal(1f, Cooldown);
		Assert.False(AbilityButton.isEnabled);
		PickUp("Sun");
		Run("frames 890");
		// Double coins now outlasts 890 frames and ends within 910, against the 310 frames that
		// end it in Job06.
		Assert.True(Shown("DoubleCoins"));
		Run("frames 20");
		Assert.False(Shown("DoubleCoins"));

		Go("HasScoringMachine", "i:1", "EquipedSkill", "s:ScoringMachine");
		Run("pickup Coin\nframes 150");
		// With the scoring machine, the gauge is still above zero 150 frames after one coin.
		Assert.True(GameObject.Find("Multiplier").transform.Find("Fill").GetComponent<UISprite>().fillAmount > 0);
		Clean();
	}

	[Fact]
	public void Job08_PreStartBoostsEachUseOneItemBeforeGoAndDoNothingWithoutItems()
	{
		Restart(Prefs("hasplayedtutorial", "i:1", "Item/StartBoost", "i:2", "Item/ScoreBoost", "i:1"));
		Run("tap MainMenu Play\nframes 150");
		Assert.True(Shown("PrestartPowerup"));
		// Tapping twice uses one item of each kind; the score boost gives 3x and disables its
		// button.
		Run("tap InGame ActivateHeadstart\ntap InGame ActivateHeadstart\ntap InGame ActivateScoreMultiplierBonus\ntap InGame ActivateScoreMultiplierBonus");
		Assert.Equal("1", Value("HeadStartCount"));
		Assert.Equal("0", Value("MultiplierCount"));
		Assert.Equal("3x", Text("InGame/Multiplier/Value"));
		Assert.False(GameObject.Find("MultiplierButton").GetComponent<UIImageButton>().isEnabled);
		Run("frames 200");
		Crash();
		// A crash during the head start keeps the run going at 12. After that the panel is gone
		// and a tap spends nothing.
		Run("tap InGame ActivateHeadstart");
		Assert.Equal("InGame", TopScreen);
		Assert.Equal(12f, Speed);
		Assert.False(Shown("PrestartPowerup"));
		Assert.Equal("1", Value("HeadStartCount"));

		Restart(Prefs("hasplayedtutorial", "i:1"));
		Run("tap MainMenu Play\nframes 150\ntap InGame ActivateHeadstart\ntap InGame ActivateScoreMultiplierBonus\nframes 200");
		Assert.Equal(5f, Speed);
		Assert.Equal("1x", Text("InGame/Multiplier/Value"));
		Assert.Equal("0", Value("HeadStartCount"));
		Clean();
	}

	[Fact]
	public void Job09_ACrashShowsReviveWhoseHeartsContinueTheRunOrWhoseTimerShowsTheResult()
	{
		Go("Item/Coins", "i:1100");
		Run("frames 60");
		string distance = Text("InGame/DistanceCoins/Distance"), first = Crash().tag;
		Assert.Equal("Revive", TopScreen);
		Assert.False(Shown("Container"));
		Run("frames 120");
		Assert.True(Shown("ReviveButton"));
		// With no hearts the revive button is shown disabled, and buying one for 500 enables it.
		Assert.False(GameObject.Find("ReviveButton").GetComponent<UIButton>().isEnabled);
		Run("tap Revive PurchaseHeart");
		Assert.True(GameObject.Find("ReviveButton").GetComponent<UIButton>().isEnabled);
		Assert.Equal("1", Value("RestartCount"));
		Run("tap Revive Revive\nframes 2");
		Assert.Equal("InGame", TopScreen);
		Assert.Equal("0", Value("HeartCount"));
		Run("frames 200");
		Assert.Equal(5f, Speed);
		Assert.True(int.Parse(Text("InGame/DistanceCoins/Distance").TrimEnd('m')) > int.Parse(distance.TrimEnd('m')));
		string second = Crash().tag;
		// With no heart left, Revive after 125 frames does nothing, and the run counter stays at
		// 2.
		Run("frames 125\ntap Revive Revive");
		Assert.Equal("Revive", TopScreen);
		Assert.Equal("2", Value("RestartCount"));
		Assert.False(GameObject.Find("ReviveButton").GetComponent<UIButton>().isEnabled);
		Assert.Equal("0", Value("HeartCount"));
		Run("tap Revive PurchaseHeart");
		Assert.Equal("1", Value("HeartCount"));
		// Two hearts at 500 each take the 1100 coins down to 100. A third purchase then opens a
		// message dialog, and 200 frames later the results show.
		Assert.Equal("100", Value("GoldCoins"));
		Run("frames 120");
		Assert.Equal(0.6f, GameObject.Find("Container").transform.Find("Timer").GetComponent<UISprite>().fillAmount, 1);
		Run("tap Revive PurchaseHeart");
		Assert.Equal("MessageDialog", TopScreen);
		Run("frames 200");
		Assert.Equal("Result", TopScreen);
		Assert.Equal(new[] { "revive", "cause-of-death-" + first, "cause-of-death-" + second }.OrderBy(e => e), TSPlugin.loggedEvents.Where(e => e == "revive" || e.StartsWith("cause")).OrderBy(e => e));
		Clean();
	}

	[Fact]
	public void Job10_ResultsShowTheRunFlagAndSaveANewHighScoreGrowTheMilageAndLogBuckets()
	{
		Go("Milage", "i:2");
		Run("frames 240");
		PickUp("Coin");
		Crash();
		Run("frames 430");
		Assert.Equal("Result", TopScreen);
		int score = int.Parse(Text("Result/Score"));
		// This short run gives a distance of 41 to 60 and 3 coins, which are logged in the
		// matching per-run buckets.
		Assert.InRange(int.Parse(Text("Result/Distance")), 41, 60);
		Assert.Equal("3", Text("Result/Coins"));
		Assert.Equal("True", Value("AttainedHighScore"));
		Assert.True(Shown("NewHighScore"));
		Assert.Equal(score.ToString(), Text("Result/HighScore"));
		Assert.Equal(score, PlayerPrefs.GetInt("HighScore"));
		// Milage rises by one per run, from 2 to 3 to 4. Returning to the menu from the results
		// sets it to 0 and drops the gameplay manager.
		Assert.Equal(3, PlayerPrefs.GetInt("Milage"));
		Assert.Equal(new[] { "time-per-run-1-20", "distance-per-run-41-60", "coins-per-run-1-100" }, TSPlugin.loggedEvents.Where(e => e.Contains("-per-run-")));
		Run("tap Result Restart");
		Assert.Equal("InGame", TopScreen);
		Assert.Equal("0m", Text("InGame/DistanceCoins/Distance"));
		Run("frames 200");
		Crash();
		Run("frames 430");
		Assert.Equal("False", Value("AttainedHighScore"));
		Assert.False(Shown("NewHighScore"));
		Assert.Equal(4, PlayerPrefs.GetInt("Milage"));
		Run("tap Result MainMenu\nframes 31");
		Assert.Equal("MainMenu", TopScreen);
		Assert.Equal(0, PlayerPrefs.GetInt("Milage"));
		Assert.Null(GameplayManager.Instance);
		Clean();
	}

	[Fact]
	public void Job11_PauseByTapEscapeOrSuspendThenResumeRestartOrMainMenu()
	{
		Go();
		Run("tap InGame Pause\ntap Pause Resume\nframes 30");
		// While paused the distance holds, and a resume shows a countdown from 3 before the run
		// moves on.
		Assert.True(Shown("CountdownTimer"));
		Run("frames 180\ntap InGame Pause");
		Assert.Equal("Pause", TopScreen);
		string distance = Text("InGame/DistanceCoins/Distance");
		Run("frames 60");
		Assert.Equal(distance, Text("InGame/DistanceCoins/Distance"));
		Run("tap Pause Resume\nframes 30");
		Assert.Equal("InGame", TopScreen);
		Assert.Equal("3", Value("GameCountdown"));
		Run("frames 180");
		Assert.NotEqual(distance, Text("InGame/DistanceCoins/Distance"));
		Run("key Escape");
		Assert.Equal("Pause", TopScreen);
		// Escape toggles pause both ways, a suspend pauses, and Restart resets the distance to 0m.
		Run("frames 60\nkey Escape");
		Assert.Equal("InGame", TopScreen);
		Run("frames 200\nsuspend");
		Assert.Equal("Pause", TopScreen);
		Run("resume\ntap Pause Restart\nframes 2");
		Assert.Equal("InGame", TopScreen);
		Assert.Equal("0m", Text("InGame/DistanceCoins/Distance"));
		Run("frames 200\ntap InGame Pause\ntap Pause MainMenu");
		Assert.Equal("MessageDialog", TopScreen);
		Run("tap MessageDialog RunAction\nframes 2");
		Assert.Equal("MainMenu", TopScreen);
		// Leaving through the confirm dialog after a run and its restart leaves Milage at 2.
		Assert.Equal(2, PlayerPrefs.GetInt("Milage"));
		Clean();
	}

	[Fact]
	public void Job20_EscapeWalksBackThroughTheScreensAndOnTheMenuAsksToQuit()
	{
		Start(frames: 67);
		// Escape walks back one screen each time, 50 frames apart: from Credits to the main page
		// of Settings and from the dialog to Shop. It then goes to MainMenu, where it asks to
		// quit.
		Run("key Escape\nframes 50\ntap UIScreenManager Show Settings\ntap Settings ShowCreditsSubScreen");
		Assert.True(Shown("Credits"));
		Run("key Escape\nframes 50");
		Assert.Equal("Settings", TopScreen);
		Assert.True(Shown("Main"));
		Run("key Escape\nframes 50\ntap UIScreenManager Show Shop\ntap Shop BuyHeart");
		Assert.Equal("MessageDialog", TopScreen);
		Run("key Escape\nframes 50");
		Assert.Equal("Shop", TopScreen);
		Run("key Escape\nframes 50");
		Assert.Equal("MainMenu", TopScreen);
		Run("key Escape\nframes 50");
		Assert.Equal("MessageDialog", TopScreen);
		Assert.Equal("Do you want to quit?", Text("MessageDialog/Message"));
		Run("tap MessageDialog RunAction");
		Assert.True(host.Quit);
		Clean();
	}

	[Fact]
	public void Job21_CoinsItemsUpgradesSkillsCharacterAndVolumesSurviveARestart()
	{
		string file = Prefs("Item/Coins", "i:60000");
		Start(file);
		Run("tap UIScreenManager Show Shop\ntap Shop BuyHeart\ntap Shop AgilaUpgrate\ntap Shop BuyDoubleJump\ntap Shop BuyDoubleJump\nkey Escape\nframes 50");
		Run("tap UIScreenManager Show CharacterSelection\ntap CharacterSelection ButtonRight\nframes 20\ntap CharacterSelection ButtonRight\nframes 20\ntap CharacterSelection BuyButton\nkey Escape\nframes 50");
		Run("tap UIScreenManager Show Settings\nslide MusicSlider 0.25\nslide SfxSlider 0.5\nkey Escape\nframes 50\nquit");
		// Saving writes the prefs, so the restarted host reads the same progress back from the
		// file.
		PlayerPrefs.Save();
		Restart(file);
		Assert.Equal("4410", Value("GoldCoins"));
		Assert.Equal("1", Value("HeartCount"));
		Assert.Equal("1", Value("AgilaUpgradeCount"));
		// The double jump reads as owned with an unequip offer, so it stays equipped.
		Assert.Equal("True|UNEQUIP", Value("DoubleJumpPrice"));
		Assert.Equal("Maria(Clone)", GameObject.Find("CharacterSpot").transform.Cast<Transform>().Single().name);
		Run("tap UIScreenManager Show Settings");
		Assert.Equal(0.25f, GameObject.Find("MusicSlider").GetComponent<UISlider>().value);
		// The music slider comes back at 0.25, and the effects volume comes back at 0.5 as the
		// listener volume.
		Assert.Equal(0.5f, AudioListener.volume);
		Clean();
	}

	[Fact]
	public void Job21_AfterARestartALowerRunKeepsTheSavedHighScore()
	{
		string file = Prefs("hasplayedtutorial", "i:1");
		Restart(file);
		// The first run crashes 300 frames after GO (630 − 330) and sets the high score; the
		// second crashes 10 frames after GO and stays below it.
		Run("tap MainMenu Play\nframes 630");
		Crash();
		Run("frames 430");
		string high = Value("HighScore");
		Assert.Equal("True", Value("AttainedHighScore"));
		Run("tap Result MainMenu\nquit");
		PlayerPrefs.Save();
		Restart(file);
		Assert.Equal(high, Text("MainMenu/HighScore"));
		Run("tap MainMenu Play\nframes 340");
		Crash();
		Run("frames 430");
		Assert.Equal("False", Value("AttainedHighScore"));
		Assert.Equal(high, Text("Result/HighScore"));
		Clean();
	}

	// The runner hits the nearest deadly obstacle, whichever the randomly picked layouts hold; `hit` takes that same one.
	Collider Crash()
	{
		// Only car, barrier and manhole colliders count. The one nearest the runner is chosen, and
		// First throws if none exists.
		var obstacle = Object.FindObjectsOfType<Collider>().Where(c => c.tag == "car" || c.tag == "barrier" || c.tag == "manhole")
			.OrderBy(c => Vector3.Distance(c.transform.position, Runner.position)).First();
		Run("hit " + obstacle.tag);
		return obstacle;
	}

	// Nothing logged as an error and no host command refused.
	void Clean()
	{
		NoErrors();
		Assert.DoesNotContain("cannot:", Log);
	}
}
