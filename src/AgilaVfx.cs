/*
 * Shows speed lines by flickering a random subset of them every 0.05 seconds while the effect is
 * active and not paused. The component registers itself with VfxManager in Start and clears that
 * registration on destroy. Show and hide calls are counted, so overlapping show requests keep the
 * effect visible until each one is matched by a hide.
 */
using UnityEngine;
using System.Collections.Generic;

public class AgilaVfx : MonoBehaviour
{
    [SerializeField]
    private List<GameObject> speedLines;

    private bool isPaused;
    private int calledCount;
    private float speedLineShowTimer;

    private void Start()
    {
        VfxManager.GetInstance().AgilaVfxProperty = this;
        // Registering already triggers a hide through VfxManager, and this second hide also clamps
        // at zero, so the count ends at 0 and the object starts inactive.
        HideVfx();
    }

    private void OnDestroy()
    {
        if (VfxManager.GetInstance() != null)
        {
            VfxManager.GetInstance().AgilaVfxProperty = null;
        }
    }

    public void ShowVfx()
    {
        // Example: two ShowVfx calls raise the count to 2. One HideVfx leaves 1 and the lines stay
        // active. A second HideVfx reaches 0 and deactivates the object.
        calledCount = Mathf.Clamp(calledCount + 1, 0, int.MaxValue);
        this.gameObject.SetActive(true);
        isPaused = false;
    }

    public void HideVfx()
    {
        calledCount = Mathf.Clamp(calledCount - 1, 0, int.MaxValue);
        if (calledCount == 0)
        {
            this.gameObject.SetActive(false);
        }
    }

    public void PauseVfx()
    {
        isPaused = true;
    }

    public void UnpauseVfx()
    {
        isPaused = false;
    }

    private void Update()
    {
        if (isPaused) return;

        speedLineShowTimer += Time.deltaTime;
        if (speedLineShowTimer >= 0.05f)
        {
            speedLineShowTimer = 0;

            foreach (GameObject speedLine in speedLines)
            {
                // The integer Range excludes its upper bound, so each line has a 1 in 3 chance of
                // being on, re-rolled on every 0.05-second tick.
                if (Random.Range(0, 3) == 0)
                {
                    if (!speedLine.activeInHierarchy)
                    {
                        speedLine.SetActive(true);
                    }
                }
                else
                {
                    if (speedLine.activeInHierarchy)
                    {
                        speedLine.SetActive(false);
                    }
                }
            }
        }
    }
}
