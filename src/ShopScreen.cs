/*
 * Coin shop for consumable power-ups, three-level upgrades and skills. Every purchase checks
 * GameData's coin total against a price from PowerUpPriceDirectory, deducts the coins, updates
 * GameData, pushes new label values through UIDataManager and logs a named event through TSPlugin.
 * A shortfall opens a dialog offering the PurchaseCoins screen. Completed actions set
 * ApplicationMain's hasAction, which OnEnable clears. All skills share BuyEquipAbility, which buys
 * a skill once and afterwards toggles whether it is equipped.
 */
using UnityEngine;

public class ShopScreen : UIScreenManager.UIScreen
{
	[SerializeField]
	private GameObject blackBG;

	/// <summary>
	/// OnEnable initialize
	/// </summary>
	void OnEnable()
	{
		if (ApplicationMain.Instance != null)
		{
			// Cleared on each enable so that only actions taken during this visit set it again.
			ApplicationMain.Instance.hasAction = false;
		}

		// The backdrop is active only while a GameplayManager instance exists, and hidden
		// otherwise.
		blackBG.SetActive(GameplayManager.Instance != null);

		UpdateSkillEquip();
	}

	/// <summary>
	/// Buys the head start item.
	/// </summary>
	public void BuyHeadStart()
	{
		// Consumable purchase: nothing is granted or charged unless CoinsCount covers the whole
		// price.
		if (GameData.Instance.CoinsCount >= PowerUpPriceDirectory.GetPriceForPowerUp(PowerUpPriceDirectory.PreGamePowerUpType.DistanceBoost))
		{
			GameData.Instance.AddStartBoostPowerUp();
			GameData.Instance.SubCoins(PowerUpPriceDirectory.GetPriceForPowerUp(PowerUpPriceDirectory.PreGamePowerUpType.DistanceBoost));

			TSPlugin.Instance.LogEvent("purchase-headstart");

			ApplicationMain.Instance.hasAction = true;
		}
		else
		{
			ShowNotEnoughCoins();
		}
	}

	/// <summary>
	/// Buys the multiplier booster item.
	/// </summary>
	public void BuyMultiplierBooster()
	{
		// Grants a score multiplier power-up through AddScoreBoostPowerUp at the MultiplierBoost
		// price.
		if (GameData.Instance.CoinsCount >= PowerUpPriceDirectory.GetPriceForPowerUp(PowerUpPriceDirectory.PreGamePowerUpType.MultiplierBoost))
		{
			GameData.Instance.AddScoreBoostPowerUp();
			GameData.Instance.SubCoins(PowerUpPriceDirectory.GetPriceForPowerUp(PowerUpPriceDirectory.PreGamePowerUpType.MultiplierBoost));

			TSPlugin.Instance.LogEvent("purchase-multiplier-boost");

			ApplicationMain.Instance.hasAction = true;
		}
		else
		{
			ShowNotEnoughCoins();
		}
	}

	/// <summary>
	/// Buys the heart item.
	/// </summary>
	public void BuyHeart()
	{
		// Same purchase as ReviveScreen.PurchaseHeart, here with an event logged and hasAction
		// set.
		if (GameData.Instance.CoinsCount >= PowerUpPriceDirectory.GetPriceForPowerUp(PowerUpPriceDirectory.PreGamePowerUpType.Heart))
		{
			GameData.Instance.AddHeartPowerUp();
			GameData.Instance.SubCoins(PowerUpPriceDirectory.GetPriceForPowerUp(PowerUpPriceDirectory.PreGamePowerUpType.Heart));

			TSPlugin.Instance.LogEvent("purchase-heart");
			ApplicationMain.Instance.hasAction = true;
		}
		else
		{
			ShowNotEnoughCoins();
		}
	}

	/// <summary>
	/// Upgrades the item spawner.
	/// </summary>
	public void ItemSpawnerUpgrade()
	{
		// Upgrade levels run 0 to 3, and the current level indexes the price array. Example: level
		// 1 with enough coins pays price[1], rises to level 2, shows price[2] on the label and
		// logs an event ending in lvl2.
		if (GameData.Instance.ItemSpawnRateUpgrade < 3 && 
			GameData.Instance.CoinsCount >= PowerUpPriceDirectory.itemSpawnRateUpgradePrice[GameData.Instance.ItemSpawnRateUpgrade])
		{
			// Coins must be taken before UpgradeItemSpawnRate, since the price index is the
			// current level; upgrading first would charge the next level's price.
			GameData.Instance.SubCoins(PowerUpPriceDirectory.itemSpawnRateUpgradePrice[GameData.Instance.ItemSpawnRateUpgrade]);
			GameData.Instance.UpgradeItemSpawnRate();
			// At level 3 the label shows MAXED OUT instead of reading a further price.
			UIDataManager.Instance.ChangeValue("ItemSpawnerUpgradePrice", GameData.Instance.ItemSpawnRateUpgrade < 3 ? PowerUpPriceDirectory.itemSpawnRateUpgradePrice[GameData.Instance.ItemSpawnRateUpgrade].ToString() : "MAXED OUT");

			TSPlugin.Instance.LogEvent("purchase-item-spawner-upgrade-lvl" + GameData.Instance.ItemSpawnRateUpgrade.ToString());

			ApplicationMain.Instance.hasAction = true;
		}
		else if (GameData.Instance.ItemSpawnRateUpgrade < 3)
		{
			ShowNotEnoughCoins();
		}
	}

	/// <summary>
	/// Upgrades the invencibility item.
	/// </summary>
	public void AgilaUpgrate()
	{
		// Same level scheme as ItemSpawnerUpgrade, using agilaDurationUpgradePrice and the
		// AgilaUpgradePrice label.
		if (GameData.Instance.AgilaDurationUpgrade < 3 && 
			GameData.Instance.CoinsCount >= PowerUpPriceDirectory.agilaDurationUpgradePrice[GameData.Instance.AgilaDurationUpgrade])
		{
			GameData.Instance.SubCoins(PowerUpPriceDirectory.agilaDurationUpgradePrice[GameData.Instance.AgilaDurationUpgrade]);
			GameData.Instance.UpgradeAgilaDuration();
			UIDataManager.Instance.ChangeValue("AgilaUpgradePrice", GameData.Instance.AgilaDurationUpgrade < 3 ? PowerUpPriceDirectory.agilaDurationUpgradePrice[GameData.Instance.AgilaDurationUpgrade].ToString() : "MAXED OUT");

			TSPlugin.Instance.LogEvent("purchase-agila-upgrade-lvl" + GameData.Instance.AgilaDurationUpgrade.ToString());

			ApplicationMain.Instance.hasAction = true;
		}
		else if (GameData.Instance.AgilaDurationUpgrade < 3)
		{
			ShowNotEnoughCoins();
		}
	}

	/// <summary>
	/// Upgrades the double score item.
	/// </summary>
	public void ScoreBoosterUpgrade()
	{
		// Same level scheme, with doubleScoreUpgradePrice and the ScoreBoosterUpgradePrice label.
		if (GameData.Instance.DoubleScoreDurationUpgrade < 3 && 
			GameData.Instance.CoinsCount >= PowerUpPriceDirectory.doubleScoreUpgradePrice[GameData.Instance.DoubleScoreDurationUpgrade])
		{
			GameData.Instance.SubCoins(PowerUpPriceDirectory.doubleScoreUpgradePrice[GameData.Instance.DoubleScoreDurationUpgrade]);
			GameData.Instance.UpgradeDoubleScoreDuration();
			UIDataManager.Instance.ChangeValue("ScoreBoosterUpgradePrice", GameData.Instance.DoubleScoreDurationUpgrade < 3 ? PowerUpPriceDirectory.doubleScoreUpgradePrice[GameData.Instance.DoubleScoreDurationUpgrade].ToString() : "MAXED OUT");

			TSPlugin.Instance.LogEvent("purchase-2x-upgrade-lvl" + GameData.Instance.DoubleScoreDurationUpgrade.ToString());

			ApplicationMain.Instance.hasAction = true;
		}
		else if (GameData.Instance.DoubleScoreDurationUpgrade < 3)
		{
			ShowNotEnoughCoins();
		}
	}

	/// <summary>
	/// Upgrades the piggy back item.
	/// </summary>
	public void PiggyBankUpgrade()
	{
		// Same level scheme, with piggyBankUpgradePrice and the PiggyBankUpgradePrice label.
		if (GameData.Instance.PiggyBankDurationUpgrade < 3 && 
			GameData.Instance.CoinsCount >= PowerUpPriceDirectory.piggyBankUpgradePrice[GameData.Instance.PiggyBankDurationUpgrade])
		{
			GameData.Instance.SubCoins(PowerUpPriceDirectory.piggyBankUpgradePrice[GameData.Instance.PiggyBankDurationUpgrade]);
			GameData.Instance.UpgradePiggyBankDuration();
			UIDataManager.Instance.ChangeValue("PiggyBankUpgradePrice", GameData.Instance.PiggyBankDurationUpgrade < 3 ? PowerUpPriceDirectory.piggyBankUpgradePrice[GameData.Instance.PiggyBankDurationUpgrade].ToString() : "MAXED OUT");

			TSPlugin.Instance.LogEvent("purchase-piggy-upgrade-lvl" + GameData.Instance.PiggyBankDurationUpgrade.ToString());

			ApplicationMain.Instance.hasAction = true;
		}
		else if (GameData.Instance.PiggyBankDurationUpgrade < 3)
		{
			ShowNotEnoughCoins();
		}
	}

	/// <summary>
	/// Upgrades the gravity shoes item.
	/// </summary>
	public void GravityShoesUpgrade()
	{
		// Same level scheme, with gravityShoesUpgradePrice and the GravityShoesUpgradePrice label.
		if (GameData.Instance.GravityShoesDurationUpgrade < 3 &&
			GameData.Instance.CoinsCount >= PowerUpPriceDirectory.gravityShoesUpgradePrice[GameData.Instance.GravityShoesDurationUpgrade])
		{
			GameData.Instance.SubCoins(PowerUpPriceDirectory.gravityShoesUpgradePrice[GameData.Instance.GravityShoesDurationUpgrade]);
			GameData.Instance.UpgradeGravityShoesDuration();
			UIDataManager.Instance.ChangeValue("GravityShoesUpgradePrice", GameData.Instance.GravityShoesDurationUpgrade < 3 ? PowerUpPriceDirectory.gravityShoesUpgradePrice[GameData.Instance.GravityShoesDurationUpgrade].ToString() : "MAXED OUT");

			TSPlugin.Instance.LogEvent("purchase-gravity-shoes-upgrade-lvl" + GameData.Instance.GravityShoesDurationUpgrade.ToString());

			ApplicationMain.Instance.hasAction = true;
		}
		else if (GameData.Instance.GravityShoesDurationUpgrade < 3)
		{
			ShowNotEnoughCoins();
		}
	}

	/// <summary>
	/// Buys the double jump item.
	/// </summary>
	public void BuyDoubleJump()
	{
		// The Set and Has arguments are method groups bound to the current GameData instance;
		// DoubleJump is the skill key that EquipedSkill and SetSkill use.
		BuyEquipAbility("DoubleJump", "DoubleJumpPrice", PowerUpPriceDirectory.DoubleJumpPrice, GameData.Instance.SetDoubleJump, GameData.Instance.HasDoubleJump, "purchase-double-jump");
	}

	/// <summary>
	/// Buys the slow down time item.
	/// </summary>
	public void BuySlowDownTime()
	{
		// SlowTime key with the SlowTimePrice label; same flow as BuyDoubleJump.
		BuyEquipAbility("SlowTime", "SlowTimePrice", PowerUpPriceDirectory.SlowTimePrice, GameData.Instance.SetSlowTime, GameData.Instance.HasSlowTime, "purchase-slo-mo");
	}

	/// <summary>
	/// Buys the power up extender item.
	/// </summary>
	public void BuyPowerUpExtender()
	{
		BuyEquipAbility("PowerUpExtender", "PowerUpExtenderPrice", PowerUpPriceDirectory.PowerUpExtenderPrice, GameData.Instance.SetPowerUpExtender, GameData.Instance.HasPowerUpExtender, "purchase-powerup-extender");
	}

	/// <summary>
	/// Buys the scoring machine item.
	/// </summary>
	public void BuyScoringMachine()
	{
		BuyEquipAbility("ScoringMachine", "ScoringMachinePrice", PowerUpPriceDirectory.ScoringMachinePrice, GameData.Instance.SetScoringMachine, GameData.Instance.HasScoringMachine, "purchase-scoring-machine");
	}

	/// <summary>
	/// Buys the nominated skill item and/or equip/unequip the skill if it is unlocked.
	/// </summary>
	private void BuyEquipAbility(string abilityKey, string abilityPriceKey, int abilityPrice, System.Action setAbilityFunction, System.Func<bool> getAbilityAvailability, string logEvent)
	{
		// Order of checks: a locked skill slot blocks everything and returns before hasAction is
		// set; an unowned skill is bought; an owned one is toggled between equipped and None.
		if (GameData.Instance.IsLockedSkill())
		{
			UIScreenManager.Instance.Get<MessageDialogScreen>("MessageDialog").SetOk("Current selected character cannot be assigned a skill.");
			return;
		}
		else if (!getAbilityAvailability())
		{
			// Coins are deducted before setAbilityFunction unlocks the skill, and nothing changes
			// when CoinsCount is below abilityPrice.
			if (GameData.Instance.CoinsCount >= abilityPrice)
			{
				GameData.Instance.SubCoins(abilityPrice);
				setAbilityFunction();
				// Buying only unlocks the skill, and equipping it needs another press. The value
				// False|EQUIP pairs a flag with the button text.
				UIDataManager.Instance.ChangeValue(abilityPriceKey, "False|EQUIP");

				TSPlugin.Instance.LogEvent(logEvent);
			}
			else
			{
				ShowNotEnoughCoins();
				return;
			}
		}
		else
		{
			// Pressing an owned, equipped skill unequips it by setting None; otherwise this skill
			// is passed to SetSkill.
			if (GameData.Instance.EquipedSkill(abilityKey))
			{
				GameData.Instance.SetSkill("None");
				UpdateSkillEquip();
			}
			else
			{
				GameData.Instance.SetSkill(abilityKey);
				UpdateSkillEquip();
			}
		}

		// Reached after a purchase or an equip toggle.
		ApplicationMain.Instance.hasAction = true;
	}

	/// <summary>
	/// Updates the skills equipped and (so it will show EQUIPPED or UNEQUIP)
	/// </summary>
	private void UpdateSkillEquip()
	{
		// Refreshes every owned skill rather than just the pressed one, so each label matches what
		// EquipedSkill reports after SetSkill; unowned skills keep their price labels.
		if (GameData.Instance.HasSlowTime())
		{
			UIDataManager.Instance.ChangeValue("SlowTimePrice", GameData.Instance.EquipedSkill("SlowTime") ? "True|UNEQUIP" : "False|EQUIP");
		}

		if (GameData.Instance.HasDoubleJump())
		{
			UIDataManager.Instance.ChangeValue("DoubleJumpPrice", GameData.Instance.EquipedSkill("DoubleJump") ? "True|UNEQUIP" : "False|EQUIP");
		}

		if (GameData.Instance.HasPowerUpExtender())
		{
			UIDataManager.Instance.ChangeValue("PowerUpExtenderPrice", GameData.Instance.EquipedSkill("PowerUpExtender") ? "True|UNEQUIP" : "False|EQUIP");
		}

		if (GameData.Instance.HasScoringMachine())
		{
			UIDataManager.Instance.ChangeValue("ScoringMachinePrice", GameData.Instance.EquipedSkill("ScoringMachine") ? "True|UNEQUIP" : "False|EQUIP");
		}
	}

	/// <summary>
	/// Shows the not enough coins yes no.
	/// </summary>
	private void ShowNotEnoughCoins()
	{
		UIScreenManager.Instance.Get<MessageDialogScreen>("MessageDialog").SetYesNo("Not enough coins. Do you want to go to purchase more coins?",
		() => {
			UIScreenManager.Instance.Show("PurchaseCoins");
		});
	}

	/// <summary>
	/// Fires the OnBack event
	/// </summary>
	public override void OnBack()
	{
		base.OnBack();
	}
}
