using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// It will act as wrapper on GamePersistence
/// with proper getter and setter methods for specific variable
/// it will make accessing and modification of variables easier as the variable name
/// are refer via a central place of reference
/// </summary>
public class GameData : AbstractGameData {

    /// <summary>
    /// Just a instance so you dobn't have to  keep creating new objects
    /// wherever you reference GameData
    /// </summary>
    private static GameData _instance;
    public static GameData Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GameData();
            }
            return _instance;
        }
    }

    private GameData() {
		SetInt("Item/Heart", 0);
        SetInt("Item/StartBoost", 0);
        SetInt("Item/ScoreBoost", 0);
        SetInt("Item/Coins", 0);

        SetInt("HighScore", 0);
        SetInt("HighDistanceTravelled", 0);

        SetInt("HaveHighScoreToPost", 0);

        SetInt("SkinIndex", 0);
        SetInt("CosmoSkinIndex", 0);
        SetInt("MariaSkinIndex", 0);
        SetString("UnlockedSkins", "0");
        SetString("CosmoUnlockedSkins", "0");
        SetString("MariaUnlockedSkins", "0");

        SetInt("BackgroundIndex", 0);
        SetString("UnlockedBackgrounds", "0");

        SetInt("HasDoubleJump", 0);
        SetInt("HasSlowTime", 0);
        SetInt("HasPowerUpExtender", 0);
        SetInt("HasScoringMachine", 0);

        SetString("EquipedSkill", "None");
		SetInt("LockedSkill", 0);

        SetInt("HasRedeemedLikeReward", 0);

        SetString("LastSessionDate","0/0/0");
        SetInt("SessionCount",1);
        SetInt("SessionRunCounter", 0);
        SetFloat("SessionTime", 0);
        
        SetInt("HasInvitedFriends", 0);
        SetInt("SessionCountForInterstitial", 0);

        SetInt("CoinsPerDay",0);

        SetInt("ItemSpawnRateUpgrade", 0);
        SetInt("AgilaDurationUpgrade", 0);
        SetInt("DoubleScoreDurationUpgrade", 0);
        SetInt("PiggyBankDurationUpgrade", 0);
        SetInt("GravityShoesDurationUpgrade", 0);

        SetString("SelectedCharacter", "Miguel");
        SetString("UnlockedCharacters", "Miguel");

        SetInt("Milage", 0);

        LoadValues();
	}

	public int HeartCount
	{
		get { return GetInt("Item/Heart"); }
	}

    public int StartBoostCount
    {
        get { return GetInt("Item/StartBoost"); }
    }

    public int ScoreBoostCount
    {
        get { return GetInt("Item/ScoreBoost"); }
    }

    public int CoinsCount
    {
        get { return GetInt("Item/Coins"); }
    }
    
	public int HighScore
	{
		get
		{
			return GetInt ("HighScore");
		}

		set
		{
			if (value > HighScore) 
			{
				SetInt ("HighScore", value);
				SaveValue ("HighScore");
			}
		}
	}

	public int HighDistanceTravelled
	{
		get
		{
			return GetInt ("HighDistanceTravelled");
		}

		set
		{
			if (value > HighDistanceTravelled) 
			{
				SetInt ("HighDistanceTravelled", value);
				SaveValue ("HighDistanceTravelled");
			}
		}
	}

	// ### Skill Upgrade Class: Item Spawn Rate ###
	public int ItemSpawnRateUpgrade
	{
		get { return GetInt ("ItemSpawnRateUpgrade"); }
	}

	// ### Skill Upgrade Class: Agila Duration ###
	public int AgilaDurationUpgrade
	{
		get { return GetInt ("AgilaDurationUpgrade"); }
	}

	// ### Skill Upgrade Class: Double Score Duration ###
	public int DoubleScoreDurationUpgrade
	{
		get { return GetInt ("DoubleScoreDurationUpgrade"); }
	}

	// ### Skill Upgrade Class: Piggy Bank Duration ###
	public int PiggyBankDurationUpgrade
	{
		get { return GetInt ("PiggyBankDurationUpgrade"); }
	}

	// ### Skill Upgrade Class: Gravity Shoes Duration ###
	public int GravityShoesDurationUpgrade
	{
		get { return GetInt ("GravityShoesDurationUpgrade"); }
	}

    public string SelectedCharacter
    {
        get { return GetString("SelectedCharacter"); }
    }

    // Milage
    /* Will be counted per game session and will not be chronologically accounted.
     * The purpose of the milage is to serve as a factor in the game progression, the longer the player
     * runs, the more updates in the game will unlock. This is so we can guide the player procedurally
     * through the game without the player rushing ahead in the actual game progression.
     */
    public int Milage
    {
        get { return GetInt("Milage"); }
    }

    // ### Appends or Adds Milage ###
    public void AppendMilage(int meters)
    {
        SetInt("Milage", Milage + meters);
        SaveValue("Milage");
    }

    // ### Reset Milage ###
    /* In order to re-use some game progressions, its best that the milage is being reset
     * everytime the player returns to the menu to avoid giving updated version of the content without the player
     * encountering the progress, let's just say that if the player not yet unlocked the character, he will not
     * play as that character at all.
     */
    public void ResetMilage()
    {
        SetInt("Milage", 0);
        SaveValue("Milage");
    }

	// ### Set Locked Skill ###
	public void SetLockedSkill(bool isLocked) 
	{
		SetInt ("LockedSkill", (isLocked) ? 1 : 0);
		SaveValue ("LockedSkill");
	}

	// ### Check Locked Skill ###
	public bool IsLockedSkill() 
	{
		return (GetInt ("LockedSkill") == 1) ? true : false;
	}

    // ### Add Character Unlock ###
    public void AddUnlockedCharacter(string characterName)
    {
        List<string> characterUnlocked = new List<string>(GetString("UnlockedCharacters").Split("|".ToCharArray()));
        characterUnlocked.Add(characterName);

        SetString("UnlockedCharacters", string.Join("|", characterUnlocked.ToArray()));
        SaveValue("UnlockedCharacters");
    }

    // ### Check if Character is Unlocked ###
    public bool IsUnlockedCharacter(string characterName)
    {
        List<string> characterUnlocked = new List<string>(GetString("UnlockedCharacters").Split("|".ToCharArray()));
        return characterUnlocked.Contains(characterName);
    }

	// ### Upgrade Gravity Shoes ###
	public void UpgradeGravityShoesDuration()
	{
		if (GravityShoesDurationUpgrade >= 3) 
		{
			return; // No Upgrades Can Be Placed anymore
		}

		SetInt ("GravityShoesDurationUpgrade", (GravityShoesDurationUpgrade + 1));
		SaveValue ("GravityShoesDurationUpgrade");
	}

	// ### Upgrade Piggy Bank ###
	public void UpgradePiggyBankDuration()
	{
		if (PiggyBankDurationUpgrade >= 3) 
		{
			return; // No Upgrades Can Be Placed anymore
		}

		SetInt ("PiggyBankDurationUpgrade", (PiggyBankDurationUpgrade + 1));
		SaveValue ("PiggyBankDurationUpgrade");
	}

	// ### Upgrade Double Score ###
	public void UpgradeDoubleScoreDuration()
	{
		if (DoubleScoreDurationUpgrade >= 3) 
		{
			return; // No Upgrades Can Be Placed anymore
		}

		SetInt ("DoubleScoreDurationUpgrade", (DoubleScoreDurationUpgrade + 1));
		SaveValue ("DoubleScoreDurationUpgrade");
	}

	// ### Upgrade Agila ###
	public void UpgradeAgilaDuration()
	{
		if (AgilaDurationUpgrade >= 3) 
		{
			return; // No Upgrades Can Be Placed anymore
		}

		SetInt ("AgilaDurationUpgrade", (AgilaDurationUpgrade + 1));
		SaveValue ("AgilaDurationUpgrade");
	}

	// ### Upgrade Item Spawn ###
	public void UpgradeItemSpawnRate()
	{
		if (ItemSpawnRateUpgrade >= 3) 
		{
			return; // No Upgrades Can Be Placed anymore
		}

		SetInt ("ItemSpawnRateUpgrade", (ItemSpawnRateUpgrade + 1));
		SaveValue ("ItemSpawnRateUpgrade");
	}

	public bool HasInvitedFriends()
	{
        return GetInt("HasInvitedFriends") == 1;
	}

	public void PlayerInvitedFriends()
	{
		SetInt ("HasInvitedFriends", 1);
		SaveValue ("HasInvitedFriends");
	}

	public void PlayerCanInviteAgain()
	{
		SetInt ("HasInvitedFriends", 0);
		SaveValue ("HasInvitedFriends");
	}
	//		Session Data
	public int SessionRunCounter 
	{
		get
		{
			return GetInt ("SessionRunCounter");
		}
		
		set
		{
			SetInt ("SessionRunCounter", value);
			SaveValue ("SessionRunCounter");
		}
	}

	public float SessionTime 
	{
		get
		{
			return GetFloat ("SessionTime");
		}
		
		set
		{
			SetFloat ("SessionTime", value);
			SaveValue ("SessionTime");
		}
	}

	public int SessionCount 
	{
		get
		{
			return GetInt ("SessionCount");
		}
		
		set
		{
			SetInt ("SessionCount", value);
			SaveValue ("SessionCount");
		}
	}

	public int SessionCountForInterstitial 
	{
		get
		{
			return GetInt ("SessionCountForInterstitial");
		}
		
		set
		{
			SetInt ("SessionCountForInterstitial", value);
			SaveValue ("SessionCountForInterstitial");
		}
	}

	public int CoinsPerDay 
	{
		get
		{
			return GetInt ("CoinsPerDay");
		}
		
		set
		{
			SetInt ("CoinsPerDay", value);
			SaveValue ("CoinsPerDay");
		}
	}

	public string LastSessionDate
	{
		get
		{
			return GetString ("LastSessionDate");
		}
	}

	public void SetLastSessionDate(int dayOfMonth, int month, int year)
	{
		SetString ("LastSessionDate", dayOfMonth + "/" + month + "/" + year);
		SaveValue ("LastSessionDate");
	}

    //       Feature
    public bool HasRedeemedLikeReward()
    {
        return GetInt("HasRedeemedLikeReward") == 1;
    }

    public void RedeemLikeReward()
    {
        SetInt("HasRedeemedLikeReward", 1);
        SaveValue("HasRedeemedLikeReward");
    }

    //          Skills
    public void SetDoubleJump()
    {
        SetInt("HasDoubleJump", 1);
        SaveValue("HasDoubleJump");
    }

    public void SetSlowTime()
    {
        SetInt("HasSlowTime", 1);
        SaveValue("HasSlowTime");
    }

    public void SetPowerUpExtender()
    {
        SetInt("HasPowerUpExtender", 1);
        SaveValue("HasPowerUpExtender");
    }

    public void SetScoringMachine()
    {
        SetInt("HasScoringMachine", 1);
        SaveValue("HasScoringMachine");
    }

    public bool HasDoubleJump()
    {
        return GetInt("HasDoubleJump") == 1;
    }

    public bool HasSlowTime()
    {
        return GetInt("HasSlowTime") == 1;
    }

    public bool HasPowerUpExtender()
    {
        return GetInt("HasPowerUpExtender") == 1;
    }

    public bool HasScoringMachine()
    {
        return GetInt("HasScoringMachine") == 1;
    }

    public bool EquipedSkill(string name)
    {
        return GetString("EquipedSkill") == name;
    }

    public void SetSkill(string name)
    {
        SetString("EquipedSkill", name);
        SaveValue("EquipedSkill");
    }
      
    ////////////////////////////////////////
    //    Unlockables     //
    public int SkinIndex
    {
        get
        {
            return GetInt("SkinIndex");
        }
        set
        {
            SetInt("SkinIndex", value);
            SaveValue("SkinIndex");
        }
    }

    public int BackgroundIndex
    {
        get
        {
            return GetInt("BackgroundIndex");
        }
        set
        {
            SetInt("BackgroundIndex", value);
            SaveValue("BackgroundIndex");
        }
    }

	public int [] UnlockedBackgrounds
	{
		get 
		{
			List<int> unlockedBackgrounds = new List<int>();

			string [] split = GetString("UnlockedBackgrounds").Split("|".ToCharArray());

			for(int i = 0; i < split.Length; i++)
			{
				unlockedBackgrounds.Add(int.Parse(split[i]));
			}

			return unlockedBackgrounds.ToArray();
		}
	}

    public int[] UnlockedSkins
    {
        get 
        {
            List<int> unlockedSkins = new List<int>();

            string[] split = GetString("UnlockedSkins").Split("|".ToCharArray());

            for (int i = 0; i < split.Length; i++)
            {
                unlockedSkins.Add(int.Parse(split[i]));
            }

            return unlockedSkins.ToArray();
        }
    }

    public bool IsSkinUnlocked(int index)
    {
        string[] split = GetString("UnlockedSkins").Split("|".ToCharArray());

        for (int i = 0; i < split.Length; i++)
        {
			if(int.Parse(split[i]) == index)
			{
				return true;
			}
        }

		return false;
    }

    public bool IsBackgroundUnlocked(int index)
    {
        string[] split = GetString("UnlockedBackgrounds").Split("|".ToCharArray());

        for (int i = 0; i < split.Length; i++)
        {
            if (int.Parse(split[i]) == index)
            {
                return true;
            }
        }

        return false;
    }

    public void AddUnlockedSkin(int index)
    {
        SetString("UnlockedSkins",GetString("UnlockedSkins") + "|" + index.ToString());
        SaveValue("UnlockedSkins");

        Debug.Log(GetString("UnlockedSkins"));
    }

    public void AddUnlockedBackground(int index)
    {
        SetString("UnlockedBackgrounds", GetString("UnlockedBackgrounds") + "|" + index.ToString());
        SaveValue("UnlockedBackgrounds");

        Debug.Log(GetString("UnlockedBackgrounds"));
    }

    ////////////////////////////////////////
    //     Canvas Values      //
    /////////////////////////////
    //          Achieve High Score flag
    public void SetNoHighScoreToPost()
    {
        SetInt("HaveHighScoreToPost", 0);
        SaveValue("HaveHighScoreToPost");
    }

    public void SetYesHighScoreToPost()
    {
        SetInt("HaveHighScoreToPost", 1);
        SaveValue("HaveHighScoreToPost");
    }

    public bool IsThereHighScoreToPost()
    {
        return (GetInt("HaveHighScoreToPost") == 1);
    }

    //Power Up: Heart
    public void AddHeartPowerUp()
	{
		SetInt ("Item/Heart", (HeartCount + 1));
		SaveValue ("Item/Heart");
	}

	public void UseHeartPowerUp(int restartCount)
	{
		SetInt ("Item/Heart", (HeartCount - restartCount));
		SaveValue ("Item/Heart");
	}

    //Power Up: Start Boost
    public void AddStartBoostPowerUp()
    {
        SetInt("Item/StartBoost", (StartBoostCount + 1));
        SaveValue("Item/StartBoost");
    }

    public void UseStartBoostPowerUp()
    {
        SetInt("Item/StartBoost", (StartBoostCount - 1));
        SaveValue("Item/StartBoost");
    }

    //Power Up: Score Boost
    public void AddScoreBoostPowerUp()
    {
        SetInt("Item/ScoreBoost", (ScoreBoostCount + 1));
        SaveValue("Item/ScoreBoost");
    }

    public void UseScoreBoostPowerUp()
    {
        SetInt("Item/ScoreBoost", (ScoreBoostCount - 1));
        SaveValue("Item/ScoreBoost");
    }
    
    //In-Game Items
    public void AddCoins(int amountToAdd)
    {
        SetInt("Item/Coins", (CoinsCount + amountToAdd));
        SaveValue("Item/Coins");
    }

    public void SubCoins(int amountToSub)
    {
        SetInt("Item/Coins", (CoinsCount - amountToSub));
        SaveValue("Item/Coins");
    }
}
