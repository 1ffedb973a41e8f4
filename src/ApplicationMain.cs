/*
 * Acts as the scene's entry point. On Start it begins background music, then waits two frames
 * before pushing saved counts, upgrade prices and ability states into the UI data layer and
 * showing an interstitial. StartGame and StopGame work as a pair around one spawned gameplay
 * manager object, switching the loading, main menu and background UI around its lifetime. The
 * gameplayManagerInstance field is the shared state that stops either call from running twice, and
 * the hasAction flag decides whether StopGame may show an interstitial before tearing down.
 */
using UnityEngine;
using System.Collections;
using System;

public class ApplicationMain : MonoBehaviour
{
    /// <summary>
    /// Set by whichever instance runs Awake last and cleared unconditionally in OnDestroy, so
    /// Instance is null before Awake and after this object is destroyed.
    /// </summary>
    private static ApplicationMain _instance;
    public static ApplicationMain Instance { get { return _instance; } }

    [SerializeField]
    private GameObject gameplayManagerPrefab;
    [SerializeField]
    private AudioListener audioListener;
    [SerializeField]
    private string versionNumber;

    public string Version
    {
        get { return versionNumber; }
    }

    private GameObject gameplayManagerInstance;

    private void Awake()
    {
        _instance = this;
        
    }

    // Use this for initialization
    private void Start()
    {
        SoundManager.GetInstance().PlayLoopingMusic();
       
        StartCoroutine(DelayStart());
    }

    /// <summary>
    /// Each yield return null waits one frame, so InitializeGameUIData runs two frames after Start,
    /// after every other object's Start in the first frame has already run.
    /// </summary>
    private IEnumerator DelayStart()
    {
        //Yield for looper manager
        yield return null;
        //yield for panel manager
        yield return null;
        InitializeGameUIData();
    }

    private void OnDestroy()
    {
        _instance = null;
    }

    /// <summary>
    /// Cleared by the launch interstitial callback in InitializeGameUIData. While it is true,
    /// StopGame skips the interstitial and tears down at once.
    /// </summary>
    public bool hasAction = false;

    public void StartGame()
    {
        // A live gameplay manager means a game is running, or a StopGame teardown is still waiting
        // on its interstitial, so the call does nothing.
        if (gameplayManagerInstance != null)
            return;
        UIScreenManager.Instance.Show("Loading");
        gameplayManagerInstance = Instantiate(gameplayManagerPrefab, Vector3.zero, Quaternion.identity) as GameObject;
        UIVisibilityManager.Instance.Hide("Background");
    }

    public void StopGame()
    {
        if (gameplayManagerInstance == null)
            return;
        VfxManager.GetInstance().HideAllCoinVfx();
        VfxManager.GetInstance().HideAllPowerUpVfx();
		// Above the mileage threshold with hasAction false, teardown is deferred into the
		// interstitial callback, and only this path resets the mileage. gameplayManagerInstance
		// stays set until the callback runs, so StartGame is blocked in the meantime.
		if (GameData.Instance.Milage > ChartboostHandler.MILAGE_THRESHOLD && !Instance.hasAction) {
			ChartboostHandler.showInterstitial (() => {
				UIScreenManager.Instance.Show("MainMenu");
				Destroy(gameplayManagerInstance);
				gameplayManagerInstance = null;
				UIVisibilityManager.Instance.Show("Background");
				GameData.Instance.ResetMilage();
			});
		}
        else
        {
            // Immediate teardown leaves the GameData mileage unchanged.
            UIScreenManager.Instance.Show("MainMenu");
            Destroy(gameplayManagerInstance);
            gameplayManagerInstance = null;
			UIVisibilityManager.Instance.Show("Background");
		}
    }

    public void SetAudioSource(bool enable)
    {
        audioListener.enabled = enable;
    }

    public void LikeUsFacebook()
    {
        if (FacebookGameHandler.Instance != null)
        {
            FacebookGameHandler.Instance.VisitPage();
        }
    }

    public void InviteFriendsFacebook()
    {
        if (FacebookGameHandler.Instance != null)
        {
            FacebookGameHandler.Instance.InviteFriends();
        }
    }

    #region UI/DATA functions
    private void InitializeGameUIData()
    {
        // Each AddWatch pairs a game-data path with a UI data key, for example Item/Coins with
        // GoldCoins.
        GameDataUIDataBridge.Instance.AddWatch("Item/Coins", "GoldCoins") ;
        GameDataUIDataBridge.Instance.AddWatch("HighScore", "HighScore") ;
        GameDataUIDataBridge.Instance.AddWatch("Item/StartBoost", "HeadStartCount") ;
        GameDataUIDataBridge.Instance.AddWatch("Item/ScoreBoost", "MultiplierCount") ;
        GameDataUIDataBridge.Instance.AddWatch("Item/Heart", "HeartCount");
        GameDataUIDataBridge.Instance.AddWatch("ItemSpawnRateUpgrade", "ItemSpawnerUpgradeCount");
        GameDataUIDataBridge.Instance.AddWatch("AgilaDurationUpgrade", "AgilaUpgradeCount");
        GameDataUIDataBridge.Instance.AddWatch("DoubleScoreDurationUpgrade", "ScoreBoosterUpgradeCount");
        GameDataUIDataBridge.Instance.AddWatch("PiggyBankDurationUpgrade", "PiggyBankUpgradeCount");
        GameDataUIDataBridge.Instance.AddWatch("GravityShoesDurationUpgrade", "GravityShoesUpgradeCount");


        // Upgrade levels 0 to 2 index the price arrays, and at 3 or above the text becomes MAXED
        // OUT. For example, ItemSpawnRateUpgrade at 1 shows itemSpawnRateUpgradePrice[1].
        UIDataManager.Instance.ChangeValue("ItemSpawnerUpgradePrice", 
            GameData.Instance.ItemSpawnRateUpgrade < 3 ? PowerUpPriceDirectory.itemSpawnRateUpgradePrice[GameData.Instance.ItemSpawnRateUpgrade].ToString() : "MAXED OUT");
        UIDataManager.Instance.ChangeValue("AgilaUpgradePrice",
            GameData.Instance.AgilaDurationUpgrade < 3 ? PowerUpPriceDirectory.agilaDurationUpgradePrice[GameData.Instance.AgilaDurationUpgrade].ToString() : "MAXED OUT");
        UIDataManager.Instance.ChangeValue("ScoreBoosterUpgradePrice",
            GameData.Instance.DoubleScoreDurationUpgrade < 3 ? PowerUpPriceDirectory.doubleScoreUpgradePrice[GameData.Instance.DoubleScoreDurationUpgrade].ToString() : "MAXED OUT");
        UIDataManager.Instance.ChangeValue("PiggyBankUpgradePrice",
            GameData.Instance.PiggyBankDurationUpgrade < 3 ? PowerUpPriceDirectory.piggyBankUpgradePrice[GameData.Instance.PiggyBankDurationUpgrade].ToString() : "MAXED OUT");
        UIDataManager.Instance.ChangeValue("GravityShoesUpgradePrice",
            GameData.Instance.GravityShoesDurationUpgrade < 3 ? PowerUpPriceDirectory.gravityShoesUpgradePrice[GameData.Instance.GravityShoesDurationUpgrade].ToString() : "MAXED OUT");

        UIDataManager.Instance.ChangeValue("HeartPrice", PowerUpPriceDirectory.GetPriceForPowerUp(PowerUpPriceDirectory.PreGamePowerUpType.Heart).ToString());
        UIDataManager.Instance.ChangeValue("MultiplierPrice", PowerUpPriceDirectory.GetPriceForPowerUp(PowerUpPriceDirectory.PreGamePowerUpType.MultiplierBoost).ToString());
        UIDataManager.Instance.ChangeValue("HeadStartPrice", PowerUpPriceDirectory.GetPriceForPowerUp(PowerUpPriceDirectory.PreGamePowerUpType.DistanceBoost).ToString());

        UpdateUIDataValue("DoubleJump", "DoubleJumpPrice", PowerUpPriceDirectory.DoubleJumpPrice, GameData.Instance.HasDoubleJump());
        UpdateUIDataValue("SlowTime", "SlowTimePrice", PowerUpPriceDirectory.SlowTimePrice, GameData.Instance.HasSlowTime());
        UpdateUIDataValue("PowerUpExtender", "PowerUpExtenderPrice", PowerUpPriceDirectory.PowerUpExtenderPrice, GameData.Instance.HasPowerUpExtender());
        UpdateUIDataValue("ScoringMachine", "ScoringMachinePrice", PowerUpPriceDirectory.ScoringMachinePrice, GameData.Instance.HasScoringMachine());
    
		// The callback clears hasAction and switches to the main menu, so the menu screen appears
		// once the interstitial step finishes.
		ChartboostHandler.showInterstitial (() => {
			hasAction = false;
			UIScreenManager.Instance.Show("MainMenu");
		});
		LeaderboardsHandler.Instance.UpdatePlayerScore();
    }


    /// <summary>
    /// Owned abilities get a "flag|label" string, where the flag tells whether the skill is
    /// equipped. Unowned abilities get their price. For example, an owned but unequipped DoubleJump
    /// sets DoubleJumpPrice to False|EQUIP.
    /// </summary>
    private void UpdateUIDataValue(string abilityKey, string abilityDataKey, int abilityPrice, bool hasAbility)
    {
        if (hasAbility)
        {
            if (GameData.Instance.EquipedSkill(abilityKey))
            {
                UIDataManager.Instance.ChangeValue(abilityDataKey, "True|UNEQUIP");
            }
            else
            {
                UIDataManager.Instance.ChangeValue(abilityDataKey, "False|EQUIP");
            }
        }
        else
        {
            UIDataManager.Instance.ChangeValue(abilityDataKey, abilityPrice.ToString());
        }
    }
    #endregion
}
