/*
 * Holds the game's music and sound effect clips and exposes each one through a read-only property.
 * The clips are assigned in the Inspector on the prefab that SoundManager loads from Resources.
 * Awake marks the object to survive scene loads, which also keeps alive the AudioSources that
 * SoundManager adds to it.
 */
using UnityEngine;

public class SoundDirectory : MonoBehaviour
{
    /// <summary>
    /// These clip fields are set only through the Inspector, and no code here writes them, so they
    /// stay fixed for the object's life.
    /// </summary>
    [SerializeField]
    private AudioClip music_mainBgm;
    [SerializeField]
    private AudioClip sfx_crash;
    [SerializeField]
    private AudioClip sfx_pickUpCoins;
    [SerializeField]
    private AudioClip sfx_pickUpAgilaEnergyDrink;
    [SerializeField]
    private AudioClip sfx_pickUpPiggyBank;
    [SerializeField]
    private AudioClip sfx_pickUpDoubleScore;
    [SerializeField]
    private AudioClip sfx_pickUpHeart;
    [SerializeField]
    private AudioClip sfx_pregameBooster;
    [SerializeField]
    private AudioClip sfx_pregameMultiplier;
    [SerializeField]
    private AudioClip sfx_carHonk;
    [SerializeField]
    private AudioClip sfx_trainSound;
    [SerializeField]
    private AudioClip sfx_pickUpShield;
    [SerializeField]
    private AudioClip sfx_magicStone;
    [SerializeField]
    private AudioClip sfx_flipFlopsPowerUp;
    [SerializeField]
    private AudioClip sfx_matrixMovement;
    [SerializeField]
    private AudioClip sfx_ambient;
    [SerializeField]
    private AudioClip sfx_jump;
    [SerializeField]
    private AudioClip sfx_slide;
    [SerializeField]
    private AudioClip sfx_powerDown;
    [SerializeField]
    private AudioClip sfx_crashWithAgila;
    [SerializeField]
    private AudioClip sfx_multiplierUp;
    [SerializeField]
    private AudioClip sfx_gravityShoes;
    [SerializeField]
    private AudioClip sfx_abilityReady;

    /// <summary>
    /// Getters only, so other code can read the clips but cannot swap them at runtime.
    /// </summary>
    public AudioClip Music_mainBgm { get { return music_mainBgm; } }
    public AudioClip Sfx_crash { get { return sfx_crash; } }
    public AudioClip Sfx_pickUpCoins { get { return sfx_pickUpCoins; } }
    public AudioClip Sfx_pickUpAgilaEnergyDrink { get { return sfx_pickUpAgilaEnergyDrink; } }
    public AudioClip Sfx_pickUpPiggyBank { get { return sfx_pickUpPiggyBank; } }
    public AudioClip Sfx_pickUpDoubleScore { get { return sfx_pickUpDoubleScore; } }
    public AudioClip Sfx_pickUpHeart { get { return sfx_pickUpHeart; } }
    public AudioClip Sfx_pregameBooster { get { return sfx_pregameBooster; } }
    public AudioClip Sfx_pregameMultiplier { get { return sfx_pregameMultiplier; } }
    public AudioClip Sfx_carHonk { get { return sfx_carHonk; } }
    public AudioClip Sfx_trainSound { get { return sfx_trainSound; } }
    public AudioClip Sfx_pickUpShield { get { return sfx_pickUpShield; } }
    public AudioClip Sfx_magicStone { get { return sfx_magicStone; } }
    public AudioClip Sfx_flipFlopsPowerUp { get { return sfx_flipFlopsPowerUp; } }
    public AudioClip Sfx_matrixMovement { get { return sfx_matrixMovement; } }
    public AudioClip Sfx_ambient { get { return sfx_ambient; } }
    public AudioClip Sfx_jump { get { return sfx_jump; } }
    public AudioClip Sfx_slide { get { return sfx_slide; } }
    public AudioClip Sfx_powerDown { get { return sfx_powerDown; } }
    public AudioClip Sfx_crashWithAgila { get { return sfx_crashWithAgila; } }
    public AudioClip Sfx_multiplierUp { get { return sfx_multiplierUp; } }
    public AudioClip Sfx_gravityShoes { get { return sfx_gravityShoes; } }
    public AudioClip Sfx_abilityReady { get { return sfx_abilityReady; } }

    /// <summary>
    /// SoundManager's singleton caches this object's component and the AudioSources attached to it.
    /// Without DontDestroyOnLoad, a scene load would leave those cached references pointing at
    /// destroyed objects.
    /// </summary>
    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }
}
