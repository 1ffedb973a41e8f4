/*
 * Double-coins particle effect that registers itself with VfxManager at Start. It is shown and
 * hidden by toggling its object, and pausing freezes its particles in place.
 */
using UnityEngine;

public class DoubleCoinsVfx : MonoBehaviour
{
    [SerializeField] private ParticleSystem particleSystem;

    private void Start()
    {
        VfxManager.GetInstance().DoubleCoinsVfxProperty = this;
        HideVfx();
    }

    private void OnDestroy()
    {
        if (VfxManager.GetInstance() != null)
        {
            VfxManager.GetInstance().DoubleCoinsVfxProperty = null;
        }
    }

    public void ShowVfx()
    {
        this.gameObject.SetActive(true);
        // Play after activation also resumes a system that was left paused.
        UnpauseVfx();
    }

    public void HideVfx()
    {
        this.gameObject.SetActive(false);
    }

    public void PauseVfx()
    {
        particleSystem.Pause();
    }

    public void UnpauseVfx()
    {
        particleSystem.Play();
    }
}
