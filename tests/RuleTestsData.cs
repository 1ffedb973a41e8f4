// Rules of the saved game data, the prices, the analytics buckets and the Facebook query builders.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using PluginObject.FacebookHelper;
using Source.EventLogger;
using UnityEngine;
using Xunit;

public class RuleTestsData : GameTest
{
	/// <summary>
	/// Builds a fresh GameData through its non-public constructor, separate from GameData.Instance,
	/// so it reads whichever prefs file is open at that moment.
	/// </summary>
	static GameData NextStart() { return (GameData)Activator.CreateInstance(typeof(GameData), true); }

	[Fact]
	public void SavedValuesComeBackAtTheNextStartWithTheirTypesAndUnsavedOnesDoNot()
	{
		// A unique temporary file keeps this test's prefs apart and is deleted even when an
		// assertion fails.
		var file = Path.Combine(Path.GetTempPath(), "rules-" + Guid.NewGuid() + ".json");
		try
		{
			PlayerPrefs.Open(file);
			var data = GameData.Instance;
			// Coins go 700 − 200 = 500; the high score is set to 90 and then 40 but loads as 90,
			// so a lower value does not replace it.
			data.AddCoins(700);
			data.SubCoins(200);
			data.UpgradeAgilaDuration();
			data.SessionTime = 12.5f;
			data.SetSkill("SlowTime");
			data.HighScore = 90;
			data.HighScore = 40;
			// A value set with SetInt does not come back after Save and reopen, since the skin
			// index loads as 0, until SaveValues is called below.
			data.SetInt("SkinIndex", 3);
			PlayerPrefs.Save();
			PlayerPrefs.Open(file);
			var loaded = NextStart();
			// The expected list also checks the loaded types: ints for coins, levels and scores, a
			// float session time, a bool for the equipped skill and the default character name.
			Assert.Equal(new object[] { 500, 1, 12.5f, true, 90, 0, "Miguel" }, new object[] { loaded.CoinsCount, loaded.AgilaDurationUpgrade,
				loaded.SessionTime, loaded.EquipedSkill("SlowTime"), loaded.HighScore, loaded.SkinIndex, loaded.SelectedCharacter });

			data.SaveValues();
			PlayerPrefs.Open(file);
			Assert.Equal(3, NextStart().SkinIndex);
		}
		finally { File.Delete(file); }
	}

	[Fact]
	public void EachUpgradeStopsAtThreeWithOneRisingPriceForEachLevelBelow()
	{
		var data = GameData.Instance;
		// Each row holds an upgrade action, a reader for its level, its prefs key and its price
		// table.
		var upgrades = new (Action up, Func<int> level, string key, int[] prices)[] {
			(data.UpgradeItemSpawnRate, () => data.ItemSpawnRateUpgrade, "ItemSpawnRateUpgrade", PowerUpPriceDirectory.itemSpawnRateUpgradePrice),
			(data.UpgradeAgilaDuration, () => data.AgilaDurationUpgrade, "AgilaDurationUpgrade", PowerUpPriceDirectory.agilaDurationUpgradePrice),
			(data.UpgradeDoubleScoreDuration, () => data.DoubleScoreDurationUpgrade, "DoubleScoreDurationUpgrade", PowerUpPriceDirectory.doubleScoreUpgradePrice),
			(data.UpgradePiggyBankDuration, () => data.PiggyBankDurationUpgrade, "PiggyBankDurationUpgrade", PowerUpPriceDirectory.piggyBankUpgradePrice),
			(data.UpgradeGravityShoesDuration, () => data.GravityShoesDurationUpgrade, "GravityShoesDurationUpgrade", PowerUpPriceDirectory.gravityShoesUpgradePrice) };
		foreach (var u in upgrades)
		{
			// Levels 0, 1 and 2 each have a positive price above the one before.
			for (int i = 0; i < 3; i++)
			{
				Assert.Equal(i, u.level());
				Assert.True(u.prices[i] > (i == 0 ? 0 : u.prices[i - 1]), u.key);
				u.up();
			}
			// A fourth upgrade is ignored: the level and the stored pref stay at 3, and each table
			// has exactly three prices.
			u.up();
			Assert.Equal(3, u.level());
			Assert.Equal(3, u.prices.Length);
			Assert.Equal(3, PlayerPrefs.GetInt(u.key));
		}
	}

	[Fact]
	public void UnlockListsGrowAndMatchWholeEntriesOnly()
	{
		var data = GameData.Instance;
		// The lists start with 0 and the default character, so each add appends a second entry.
		data.AddUnlockedSkin(12);
		data.AddUnlockedBackground(3);
		data.AddUnlockedCharacter("Maria");
		Assert.Equal(new[] { 0, 12 }, data.UnlockedSkins);
		Assert.Equal(new[] { 0, 3 }, data.UnlockedBackgrounds);
		// Entries match whole values only: skin 1 is not unlocked though "12" begins with 1, and
		// "Mari" is not unlocked though "Maria" begins with it.
		Assert.Equal(new[] { true, false, false }, new[] { 12, 1, 2 }.Select(data.IsSkinUnlocked));
		Assert.Equal(new[] { true, true, false }, new[] { 0, 3, 1 }.Select(data.IsBackgroundUnlocked));
		Assert.Equal(new[] { true, true, false }, new[] { "Miguel", "Maria", "Mari" }.Select(data.IsUnlockedCharacter));
		// Each list is stored in prefs joined by "|".
		Assert.Equal(new[] { "0|12", "0|3", "Miguel|Maria" }, new[] { "UnlockedSkins", "UnlockedBackgrounds", "UnlockedCharacters" }.Select(k => PlayerPrefs.GetString(k)));
	}

	[Fact]
	public void PricesAreDistinctPerPowerUpAndBundlesGiveTheSameCoinsOnEveryStore()
	{
		// In declared order, the enum values cost 500, 1000 and 2500.
		var types = (PowerUpPriceDirectory.PreGamePowerUpType[])Enum.GetValues(typeof(PowerUpPriceDirectory.PreGamePowerUpType));
		Assert.Equal(new[] { 500, 1000, 2500 }, types.Select(PowerUpPriceDirectory.GetPriceForPowerUp));

		// Tiers 1 to 4 give 2500, 6000, 20000 and 50000 coins on every store; only the non-Google
		// stores are checked for a label of the form "P" + price + ".00", and an unknown tier
		// returns null.
		var coins = new[] { 2500, 6000, 20000, 50000 };
		foreach (var store in new[] { CoinPurchaseData.CoinPurchaseTypes.Google, CoinPurchaseData.CoinPurchaseTypes.Globe, CoinPurchaseData.CoinPurchaseTypes.Smart })
			for (int tier = 1; tier <= 4; tier++)
			{
				var bundle = CoinPurchaseData.GetPurchaseData(store, "coins_tier" + tier);
				Assert.Equal(store, bundle.type);
				Assert.Equal(coins[tier - 1], bundle.coinValue);
				if (store != CoinPurchaseData.CoinPurchaseTypes.Google) Assert.Equal("P" + bundle.price + ".00", bundle.priceDisplay);
			}
		Assert.Null(CoinPurchaseData.GetPurchaseData(CoinPurchaseData.CoinPurchaseTypes.Google, "coins_tier5"));
	}

	[Fact]
	public void RunAndDayEventsFallIntoTheBucketThatHoldsTheirEdges()
	{
		// The plugin object is created so its loggedEvents list collects what the computers log.
		Build.Add<TSPlugin>(Build.Obj("Analytics"));
		// Both edges of each bucket k from 0 to 4 are logged, e.g. width 20 and k = 0 give 1 and
		// 20, both expected as "time-per-run-1-20"; one past the last edge, 101 for width 20, is
		// expected as "time-per-run-101pp".
		Action<IResultEventComputer, string, int> buckets = (computer, prefix, width) =>
		{
			for (int k = 0; k < 5; k++)
				foreach (var value in new[] { k * width + 1, (k + 1) * width })
				{
					TSPlugin.loggedEvents.Clear();
					computer.LogEvent(value);
					Assert.Equal(new[] { prefix + (k * width + 1) + "-" + (k + 1) * width }, TSPlugin.loggedEvents);
				}
			TSPlugin.loggedEvents.Clear();
			computer.LogEvent(5 * width + 1);
			Assert.Equal(new[] { prefix + (5 * width + 1) + "pp" }, TSPlugin.loggedEvents);
		};
		buckets(new TimeEventComputer(), "time-per-run-", 20);
		buckets(new DistanceEventComputer(), "distance-per-run-", 20);
		buckets(new CoinDayEventComputer(), "day-coins-per-run-", 100);
		buckets(new CoinEventComputer(), "coins-per-run-", 100);
		// The day computer also adds each value to CoinsPerDay: its ten edge values sum to 101 +
		// 301 + 501 + 701 + 901 = 2505, plus the 501 above the top bucket, 3006 in all.
		Assert.Equal(Enumerable.Range(0, 5).Sum(k => 2 * k * 100 + 1 + 100) + 501, GameData.Instance.CoinsPerDay);

		TSPlugin.loggedEvents.Clear();
		// Session counts 1 to 4 get their own events; 5 and 9 both fall into "5pp".
		foreach (var sessions in new[] { 1, 2, 3, 4, 5, 9 }) new SessionDayEventComputer().LogEvent(sessions);
		Assert.Equal(new[] { "1", "2", "3", "4", "5pp", "5pp" }.Select(s => "sessions-per-day-" + s), TSPlugin.loggedEvents);
	}

	[Fact]
	public void GraphFieldsNestWithLimitsAndPictureUrlsCarryOnlyTheGivenSizes()
	{
		// An empty-named field acts as the root: its children are joined with commas, a child's
		// own fields nest as ".fields(...)" and a limit comes before them as ".limit(n)".
		var me = new APIField(string.Empty);
		var likes = me.addAPIField("likes");
		likes.addAPIField("name");
		likes.addAPIField("id");
		Assert.Equal("likes.fields(name,id)", me.ToString());
		me.addAPIField("friends").addLimit(5).addAPIField("name");
		Assert.Equal("likes.fields(name,id),friends.limit(5).fields(name)", me.ToString());
		// Index 0 is the first child added, here "likes".
		me.removeAPIField(0);
		Assert.Equal("friends.limit(5).fields(name)", me.ToString());
		var picture = new APIField("picture").addLimit(1);
		picture.removeLimit();
		Assert.Equal("picture", picture.ToString());

		// GetPictureURL is found by name through reflection and called as a static method with an
		// id, an optional width and height, and a type.
		var utils = typeof(APIField).Assembly.GetType("PluginObject.FacebookHelper.FacebookUtils").GetMethod("GetPictureURL");
		Func<int?, int?, string, string> url = (w, h, type) => (string)utils.Invoke(null, new object[] { "42", w, h, type });
		// The helper sorts the query parameters, so the checks do not depend on their order; a URL
		// with no sizes or type has no query string at all.
		Func<string, string> query = u => string.Join("&", u.Split('?').Skip(1).SelectMany(q => q.Split('&')).Where(a => a.Contains("=")).OrderBy(a => a));
		Assert.Equal("/42/picture", url(null, null, null));
		Assert.StartsWith("/42/picture?", url(128, 64, "square"));
		Assert.Equal("height=64&type=square&width=128", query(url(128, 64, "square")));
		Assert.Equal("height=64", query(url(null, 64, null)));
	}

	[Fact]
	public void AFailedUserDetailsRequestStillCompletesTheLogin()
	{
		var user = new FacebookUser();
		FacebookUser loggedIn = null;
		user.API_GetInitialUserDetails("42", new FacebookUser.PicDetails(), u => loggedIn = u, null, null);
		// The callback result is cleared after the request, so the assertion sees only what the
		// failed response produces.
		loggedIn = null;
		// The private handler is given an error result, and the login callback still receives the
		// same user.
		typeof(FacebookUser).GetMethod("InitialUserDetails", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(user, new object[] { new FBResult("", "Network error") });
		Assert.Same(user, loggedIn);
	}
}
