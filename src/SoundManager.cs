/*
 * Provides one lazily created audio player for the whole game. The first GetInstance call
 * instantiates the sound directory prefab and attaches a music source, an ambient source and ten
 * effect sources to it, then restores saved volumes from PlayerPrefs. Music volume lives on the
 * music source, which ignores the listener volume, while effect volume is the global
 * AudioListener.volume, so the two settings stay independent. Effects rotate through the ten
 * sources, and SetMusicPitch changes the pitch on every source and for later effects.
 */
using UnityEngine;
using System.Collections;

public class SoundManager
{
    /// <summary>
    /// Created on the first GetInstance call and never cleared, so the prefab copy is made once per
    /// run.
    /// </summary>
    private static SoundManager SINGLE_INSTANCE;

    private SoundDirectory directory;
    private GameObject soundDirInstance;
    private AudioSource musicAudioSource;
    private AudioSource ambientAudioSource;
    private Queue sfxAudioSourceQueue;

    private float currentPitch = 1.0f;
    private SoundManager()
    {
        GameObject soundDir = Resources.Load("Audio/Sound Directory") as GameObject;

        soundDirInstance = (GameObject)GameObject.Instantiate(soundDir);
        directory = soundDirInstance.GetComponent<SoundDirectory>();
        musicAudioSource = soundDirInstance.AddComponent<AudioSource>();
        // Keeps music out of AudioListener.volume, which the SFX setting drives. The ambient and
        // effect sources have no such flag, so they follow it.
        musicAudioSource.ignoreListenerVolume = true;
        ambientAudioSource = soundDirInstance.AddComponent<AudioSource>();
        sfxAudioSourceQueue = new Queue();


        for (int ctr = 0; ctr < 10; ctr++)
        {
            sfxAudioSourceQueue.Enqueue(soundDirInstance.AddComponent<AudioSource>());
        }

        // On first run, 1.0 is stored for both volumes so the GetFloat reads below return a saved
        // value.
        if (!PlayerPrefs.HasKey("BGMVolume"))
        {
            PlayerPrefs.SetFloat("BGMVolume", 1.0f);
            PlayerPrefs.Save();
        }
        if (!PlayerPrefs.HasKey("SFXVolume"))
        {
            PlayerPrefs.SetFloat("SFXVolume", 1.0f);
            PlayerPrefs.Save();
        }

        musicAudioSource.volume = PlayerPrefs.GetFloat("BGMVolume");
        AudioListener.volume = PlayerPrefs.GetFloat("SFXVolume");

    }
    public static SoundManager GetInstance()
    {
        if (SINGLE_INSTANCE == null)
        {
            SINGLE_INSTANCE = new SoundManager();
        }
        return SINGLE_INSTANCE;
    }
    public void PlayCrash()
    {
        PlaySfx(directory.Sfx_crash);
    }
    public void PlayLoopingMusic()
    {
        // Returns early when music is already playing, so repeated calls such as
        // ApplicationMain.Start do not restart the track.
        if (musicAudioSource.isPlaying)
            return;
        musicAudioSource.clip = directory.Music_mainBgm;
        musicAudioSource.Play();
        musicAudioSource.loop = true; 
    }

    public void PlayLoopingAmbientSfx()
    {
        if (ambientAudioSource.isPlaying)
            return;
        ambientAudioSource.clip = directory.Sfx_ambient;
        ambientAudioSource.Play();
        ambientAudioSource.loop = true;
    }

    public void StopLoopingAmbientSfx()
    {
        if (ambientAudioSource != null && ambientAudioSource.isPlaying)
            ambientAudioSource.Stop();
    }

    public void PlayJump()
    {
        PlaySfx(directory.Sfx_jump);
    }
    public void PlaySlide()
    {
        PlaySfx(directory.Sfx_slide);
    }
    public void PlayPregameDistanceBoost()
    {
        PlaySfx(directory.Sfx_pregameBooster);
    }
    public void PlayPregameMultiplierBoost()
    {
        PlaySfx(directory.Sfx_pregameMultiplier);
    }
    public void PlayPickUpAgila()
    {
        PlaySfx(directory.Sfx_pickUpAgilaEnergyDrink);
    }
    public void PlayPickUpCoins()
    {
        PlaySfx(directory.Sfx_pickUpCoins);
    }
    public void PlayPickUpDoubleScore()
    {
        PlaySfx(directory.Sfx_pickUpDoubleScore);
    }
    public void PlayPickUpHeart()
    {
        PlaySfx(directory.Sfx_pickUpHeart);
    }
    public void PlayPickUpPiggyBack()
    {
        PlaySfx(directory.Sfx_pickUpPiggyBank);
    }
    public void PlayPowerDown()
    {
        PlaySfx(directory.Sfx_powerDown);
    }
    public void PlayCrashWithAgila()
    {
        PlaySfx(directory.Sfx_crashWithAgila);
    }
    public void PlayMultiplierUp()
    {
        PlaySfx(directory.Sfx_multiplierUp);
    }
    public void PlayAbilityReady()
    {
        PlaySfx(directory.Sfx_abilityReady);
    }
    public void PlayGravityShoes()
    {
        PlaySfx(directory.Sfx_gravityShoes);
    }

    /// <summary>
    /// Round-robin: the front source moves to the back and is reused, cutting off whatever it was
    /// playing. With ten sources, an eleventh effect started while the first ten are still playing
    /// stops the first one. Pitch comes from currentPitch so new effects match the last
    /// SetMusicPitch call.
    /// </summary>
    private void PlaySfx(AudioClip sfxClip)
    {
        AudioSource audioSource = sfxAudioSourceQueue.Dequeue() as AudioSource;
        sfxAudioSourceQueue.Enqueue(audioSource);

        audioSource.Stop();
        audioSource.clip = sfxClip;
        audioSource.Play();
        audioSource.loop = false;
        audioSource.pitch = currentPitch;
    }
    public void MusicVolumeChange(float volume)
    {
        musicAudioSource.volume = volume;

        PlayerPrefs.SetFloat("BGMVolume", musicAudioSource.volume);
        PlayerPrefs.Save();
    }
    public void SfxVolumeChange(float volume)
    {
        AudioListener.volume = volume;

        PlayerPrefs.SetFloat("SFXVolume", AudioListener.volume);
        PlayerPrefs.Save();
    }

    public float GetMusicVolume()
    {
        return musicAudioSource.volume;
    }
    public float GetSfxVolume()
    {
        return AudioListener.volume;
    }

    /// <summary>
    /// Applies the pitch to the music, ambient and every queued effect source, then stores it for
    /// later PlaySfx calls. ToArray walks the queue without changing its rotation order.
    /// </summary>
    public void SetMusicPitch(float pitch)
    {
        musicAudioSource.pitch = pitch;
        ambientAudioSource.pitch = pitch;
        object[] sfxAudioSources = sfxAudioSourceQueue.ToArray();
        for (int ctr = 0; ctr < sfxAudioSources.Length; ctr++)
        {
            (sfxAudioSources[ctr] as AudioSource).pitch = pitch;
        }
        currentPitch = pitch;
    }
}
