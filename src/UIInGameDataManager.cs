/*
 * Keeps the current run's distance, gold, score multiplier and multiplier percent for the in-game
 * display, and pushes every change to the UIInGame component in the scene. There is one instance
 * for the whole process, created on the first GetInstance call. Each property setter stores its
 * value and then calls UpdateUI, so callers never refresh the display themselves. The UIInGame
 * reference is looked up on first use and then cached. The prompt, pause and animation methods
 * forward straight to that same component.
 */
using UnityEngine;

public class UIInGameDataManager
{
    private int distanceTravelled;
    private SoundManager soundMan;

    private int goldCollected;
    private int multiplier;
    private float multiplierPercent;

    private UIInGame uiInGameRef;

    // Singleton Pattern: SINGLE_INSTANCE Pattern
    private static UIInGameDataManager SINGLE_INSTANCE;

    /// <summary>
    /// The constructor is private, so GetInstance is the only way to create the object. It starts
    /// with the multiplier at 1, not 0.
    /// </summary>
    private UIInGameDataManager()
    {
        distanceTravelled = 0;
        goldCollected = 0;
        multiplier = 1;

        // The sound manager is captured once here and reused by the gold setter.
        soundMan = SoundManager.GetInstance();
    }

    public int DistanceTravelled
    {
        get { return distanceTravelled; }
        set
        {
            distanceTravelled = value;
            UpdateUI();
        }
    }

    public int GoldCollected
    {
        get { return goldCollected; }
        set
        {
            goldCollected = value;
            UpdateUI();

            // Play gold sound
            if (goldCollected > 0)
            {
                soundMan.PlayPickUpCoins();
            }
        }
    }

    public int Multiplier
    {
        get { return multiplier; }
        set
        {
            multiplier = value;
            UpdateUI();
        }
    }	
	
	public float MultiplierPercent
    {
        get { return multiplierPercent; }
        set
        {
            multiplierPercent = value;
            UpdateUI();
        }
    }

    public UIInGame UIInGameRef
    {
        get
        {
            // Unity's overloaded null check also treats a destroyed component as null. After the
            // scene holding UIInGame is unloaded, the next access repeats the scene search.
            if (uiInGameRef == null)
            {
                uiInGameRef = (UIInGame)UIInGame.FindObjectOfType(typeof(UIInGame));
            }
            return uiInGameRef;
        }
    }

    // Singleton Pattern: GetInstance method
    public static UIInGameDataManager GetInstance()
    {
        if (SINGLE_INSTANCE == null)
        {
            SINGLE_INSTANCE = new UIInGameDataManager();
        }
        return SINGLE_INSTANCE;
    }

    public void RestartSession()
    {
        // These assign the fields directly instead of using the setters. That gives one UpdateUI
        // call at the end and no coin sound.
        distanceTravelled = 0;
        goldCollected = 0;
        multiplier = 1;
        multiplierPercent = 0;

        SoundManager.GetInstance().PlayLoopingMusic();

        UpdateUI();
    }

    void UpdateUI()
    {
        try
        {
            // Every property setter and RestartSession routes through this one refresh.
            UIInGameRef.UpdateUI();
        }
        catch (System.NullReferenceException)
        {
            Debug.LogWarning("UIInGameRef is null!");
        }
    }

    public void PowerUpHasExpired()
    {
        SoundManager.GetInstance().PlayPowerDown();
    }
    
    public void SetOverlayText(string text)
    {
        UIInGameRef.SetOverlayText(text);
    }
    
    public void BringUpHeartsPrompt()
    {
        UIInGameRef.BringUpHeartsPrompt();
    }

    public void AnimateMultiplier()
    {
        UIInGameRef.AnimateMultiplier();
    }

    public void ShowPauseUI()
    {
        UIInGameRef.BringUpPauseMenu();
    }
}
