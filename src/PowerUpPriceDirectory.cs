/*
 * Coin price table: private prices for the three pre-game power-ups, public prices for store
 * items, and upgrade price arrays with one entry per level.
 */
using UnityEngine;

public class PowerUpPriceDirectory
{
	public enum PreGamePowerUpType
	{
		Heart,
		DistanceBoost,
		MultiplierBoost,
	}

	/******Pre-game*****/
	//heart
	static private int heartPrice = 500;
	//distance boost
	static private int distanceBoostPrice = 1000;
	//multiplier boost
	static private int multiplierBoostPrice = 2500;

	/******Store*****/
	public static int DoubleJumpPrice = 50000;
	public static int SlowTimePrice = 80000;
	public static int PowerUpExtenderPrice = 30000;
	public static int ScoringMachinePrice = 30000;

	

	/******Upgrades*****/
	public static int[] itemSpawnRateUpgradePrice = {10000, 20000, 40000};
	/// <summary>
	/// Each upgrade array lists its levels in order, and each price doubles the one before. The
	/// item spawn track costs 70000 for all three levels; the others cost 35000.
	/// </summary>
	public static int[] agilaDurationUpgradePrice = {5000, 10000, 20000};
	public static int[] piggyBankUpgradePrice = {5000, 10000, 20000};
	public static int[] doubleScoreUpgradePrice = {5000, 10000, 20000};
	public static int[] gravityShoesUpgradePrice = {5000, 10000, 20000};

	/// <summary>
	/// Maps a pre-game type to its price, e.g. MultiplierBoost gives 2500; any value outside the
	/// three named cases gives 0.
	/// </summary>
	public static int GetPriceForPowerUp(PreGamePowerUpType powUpType)
	{
		switch(powUpType)
		{
			case PreGamePowerUpType.Heart:
			return heartPrice;
			case PreGamePowerUpType.DistanceBoost:
			return distanceBoostPrice;
			case PreGamePowerUpType.MultiplierBoost:
			return multiplierBoostPrice;
			default:
			return 0;
		}
	}
}
