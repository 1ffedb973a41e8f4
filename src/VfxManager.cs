/*
 * Owns fixed pools of coin and power-up spark objects loaded from Resources, and holds whichever
 * speed-line and double-coins effects are currently registered. The single instance is created on
 * the first GetInstance call, which instantiates all pooled objects at that moment. The pools are
 * queues used round-robin: each show takes the oldest object, restarts it and puts it back at the
 * tail. With five coin objects, a sixth coin restarts the first one even if it is still playing.
 * Calls on the registered effects are null-checked, so they do nothing before registration or
 * after the effect is destroyed.
 */
using System.Collections;
using UnityEngine;

public class VfxManager
{
    private static VfxManager SINGLE_INSTANCE;
    private VfxManager()
    {
        coinsParticles = new Queue();
        // The prefab is loaded from a Resources folder path and cast to GameObject.
        GameObject coinVfx = (GameObject)Resources.Load("VFX/Coin Spark");
        const int TOTAL_COIN_PARTICLES = 5;
        for (int i = 0; i < TOTAL_COIN_PARTICLES; i++)
        {
            GameObject coinParticle = (GameObject)GameObject.Instantiate(coinVfx);
            // Pooled objects start inactive and only appear when a show call takes them.
            coinParticle.SetActive(false);
            coinsParticles.Enqueue(coinParticle);
            coinParticle.name = "Coin Particle " + i;
        }

        powerUpParticles = new Queue();
        GameObject powerUpVfx = (GameObject)Resources.Load("VFX/Powerup Spark");
        const int TOTAL_POWER_UP_PARTICLES = 2;
        for (int i = 0; i < TOTAL_POWER_UP_PARTICLES; i++)
        {
            GameObject powerUpParticle = (GameObject)GameObject.Instantiate(powerUpVfx);
            powerUpParticle.SetActive(false);
            powerUpParticles.Enqueue(powerUpParticle);
            powerUpParticle.name = "Power Up Particle " + i;
        }
    }

    public static VfxManager GetInstance()
    {
        if (SINGLE_INSTANCE == null)
        {
            SINGLE_INSTANCE = new VfxManager();
        }
        return SINGLE_INSTANCE;
    }

    private AgilaVfx agilaVfx;
    private DoubleCoinsVfx doubleCoinsVfx;

    private Queue coinsParticles;
    private Queue powerUpParticles;

    public AgilaVfx AgilaVfxProperty
    {
        // Assigning an effect always hides it at once. Assigning null does nothing further,
        // because the hide is null-checked.
        set
        {
            agilaVfx = value;
            HideAgilaVfx();
        }
    }

    public DoubleCoinsVfx DoubleCoinsVfxProperty
    {
        set
        {
            doubleCoinsVfx = value;
            HideDoubleCoinsVfx();
        }
    }

    public void HideAgilaVfx()
    {
        if (agilaVfx != null)
        {
            agilaVfx.HideVfx();
        }
    }

    public void ShowAgilaVfx()
    {
        if (agilaVfx != null)
        {
            agilaVfx.ShowVfx();
        }
    }

    public void HideDoubleCoinsVfx()
    {
        if (doubleCoinsVfx != null)
        {
            doubleCoinsVfx.HideVfx();
        }
    }

    public void ShowDoubleCoinsVfx()
    {
        if (doubleCoinsVfx != null)
        {
            doubleCoinsVfx.ShowVfx();
        }
    }

    /// <summary>
    /// This pauses both the speed-line and the double-coins effect.
    /// </summary>
    public void PauseAgilaVfx()
    {
        if (agilaVfx != null)
        {
            agilaVfx.PauseVfx();
        }

        if (doubleCoinsVfx != null)
        {
            doubleCoinsVfx.PauseVfx();
        }
    }

    public void UnpauseAgilaVfx()
    {
        if (agilaVfx != null)
        {
            agilaVfx.UnpauseVfx();
        }

        if (doubleCoinsVfx != null)
        {
            doubleCoinsVfx.UnpauseVfx();
        }
    }

    public void ShowCoinVfx(Vector3 pPosition)
    {
        GameObject particle = (GameObject)coinsParticles.Dequeue();
        // Turning the object off and on restarts an object that is still playing from an earlier
        // use.
        particle.SetActive(false);
        particle.SetActive(true);
        particle.transform.position = pPosition;
        // The object goes back to the tail, so the next call takes the next-oldest one.
        coinsParticles.Enqueue(particle);
    }

    public void HideAllCoinVfx()
    {
        // The count is read once before the loop, so each object is visited exactly once even
        // though every one is re-enqueued.
        int count = coinsParticles.Count;
        for (int i = 0; i < count; i++)
        {
            GameObject particle = coinsParticles.Dequeue() as GameObject;
            particle.SetActive(false);
            coinsParticles.Enqueue(particle);
        }
    }

    public void ShowPowerUpVfx(Vector3 pPosition, Transform followParent)
    {
        GameObject particle = (GameObject)powerUpParticles.Dequeue();
        particle.SetActive(false);
        particle.SetActive(true);
        // Parenting the spark and zeroing its local position pin it to followParent's origin, so
        // it moves with that transform.
        particle.transform.parent = followParent;
        particle.transform.localPosition = Vector3.zero;
        powerUpParticles.Enqueue(particle);
    }

    public void HideAllPowerUpVfx()
    {
        int count = powerUpParticles.Count;
        for (int i = 0; i < count; i++)
        {
            GameObject particle = powerUpParticles.Dequeue() as GameObject;
            // Detaching the spark first keeps it from being destroyed along with its former
            // parent.
            particle.transform.parent = null;
            particle.SetActive(false);
            powerUpParticles.Enqueue(particle);
        }
    }
}
