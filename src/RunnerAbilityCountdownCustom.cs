using UnityEngine;

/// <summary>
/// A UI Custom class for handling a UI element showing the runner's
/// ability countdown.
/// </summary>
public class RunnerAbilityCountdownCustom : UICustomManager.UICustom
{
    [SerializeField]
    private UISprite bar; // The UI bar to modify

    [SerializeField]
    private UISprite abilityIcon;

    [SerializeField]
    private int beadCount; // The max amount of beads this bar has
    [SerializeField]
    private int beadHeight; // The height of each bead

    [SerializeField]
    private string greenSprite; // Green sprite name

    [SerializeField]
    private string yellowSprite; // Yellow sprite name

    [SerializeField]
    private string redSprite; // Red sprite name

    private float duration; // Remaining duration

    private float maxDuration; // Max duration

    private bool startTimer; // For starting the timer

    private int colorLevel; // To what color level the bar has reached

    private string abilityName; // The name of the ability currently being used

    // Sets the countdown timer
    private void SetCountdownTimer(float value)
    {
        // Store values
        maxDuration = value;
        duration = value;

        // Start the timer
        startTimer = true;

        // Set the proper color initially
        bar.spriteName = greenSprite;

        colorLevel = 0;

        // Enable the bar and the gameObject its attached
        bar.enabled = true;

        UIVisibilityManager.Instance.Show("PowerupMeter");
    }

    // Set the ability icon
    private void SetAbilityIcon(string abilitySpriteName)
    {
        abilityIcon.spriteName = abilitySpriteName;
    }

    public void SetAbilityCountdown(float duration, string abilityName)
    {
        // Set the timer
        SetCountdownTimer(duration);
        
        SetAbilityIcon("powerup_" + abilityName + "_icon");

        this.abilityName = abilityName;
    }

    public void HideAbility(string abilityName)
    {
        // Only hide if the abilities are the same
        if (this.abilityName.Equals(abilityName))
        {
            // Hide ability
            startTimer = false;
            UIVisibilityManager.Instance.Hide("PowerupMeter");
        }
    }

    private void Update()
    {
        // If the timer is running and we're playing, countdown
        if (GameplayManager.Instance != null && startTimer && GameplayManager.Instance.StateMachine.CurrentState.Equals(GameplayStateMachine.GameState.GameStart))
        {
            duration -= Time.deltaTime;

            // Cap the duration
            if (duration < 0)
            {
                duration = 0;
            }

            float normalizedDuration = duration / maxDuration;

            // Update bar based on the remaining duration
            bar.height = (Mathf.CeilToInt(beadCount * normalizedDuration) * beadHeight);

            // Check for potential color updates
            if (normalizedDuration < 0.5f && colorLevel < 1)
            {
                bar.spriteName = yellowSprite;
                colorLevel = 1;
            }
            else if (normalizedDuration < 0.25f && colorLevel < 2)
            {
                bar.spriteName = redSprite;
                colorLevel = 2;
            }

            // Check if the timer is complete
            if (duration == 0)
            {
                bar.enabled = false;
                startTimer = false;
                UIVisibilityManager.Instance.Hide("PowerupMeter");
            }
        }
    }
}
