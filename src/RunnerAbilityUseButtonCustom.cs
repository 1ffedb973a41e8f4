using System;
using UnityEngine;

/// <summary>
/// A UI Custom class handling a UI that displays an ability that the runner has an
/// can use to benefit his run. The ability button can differ in usage. An ability
/// can be either an Active ability which the played pressed the button to use, or
/// an Auto ability in which the ability will activate itself automatically when ready.
/// </summary>
public class RunnerAbilityUseButtonCustom : UICustomManager.UICustom
{
    /// <summary>
    /// The different ability types that can be set with this UI
    /// </summary>
    public enum AbilityTypes
    {
        Active = 0, // Active ability begins after pressing
        Auto = 1, // Auto ability begins after timer ends
        Passive = 2, // Passive ability's always playing
        NotSet = 3 // Not yet set
    }

    [SerializeField]
    private UISprite cooldownSprite; // The UI cooldown sprite

    [SerializeField]
    private UISprite cooldownSpriteBG; // The UI cooldown sprite BG

    [SerializeField]
    private UIImageButton imageButton; // The UI button

    [SerializeField]
    private UILabel autoLabel; // The auto label -- Only enabled when its an auto ability

    [SerializeField]
    private UIAtlas grayScaleAtlas;

    private AbilityTypes abilityType; // The type of ability this is

    private Action abilityAction; // The action to perform when the button is pressed

    private float cooldownDuration; // The duration to cooldown for once the button has been pressed

    private UIAtlas oldAtlas;

    private float duration; // The duration timer

    private void Awake()
    {
        oldAtlas = imageButton.gameObject.GetComponent<UISprite>().atlas;
        abilityType = AbilityTypes.NotSet;
    }

    /// <summary>
    /// Sets this ability type to the given type
    /// </summary>
    /// <param name="abilityType">The type of ability this is</param>
    private void SetAbilityType(AbilityTypes abilityType)
    {
        // Store ability type
        this.abilityType = abilityType;

        // Enable auto label if an an Auto ability
        // as well as configure the imageButton based on the type
        autoLabel.gameObject.SetActive(abilityType != AbilityTypes.Active);
        imageButton.isEnabled = abilityType != AbilityTypes.Passive;
    }

    /// <summary>
    /// Sets the ability for this UI element to the given ability from a sprite,
    /// action and cooldown. Also sets it to the given type
    /// </summary>
    /// <param name="abilitySprite">The sprite to display for the ability</param>
    /// <param name="abilityAction">The action to invoke when the button is pressed</param>
    /// <param name="cooldownDuration">The duration to cooldown for</param>
    /// <param name="abilityType">The type of ability this ability is</param>
    public void SetAbility(Action abilityAction, string abilitySpriteName, float cooldownDuration, AbilityTypes abilityType)
    {
        cooldownSprite.spriteName = abilitySpriteName.ToLower() + "_icon";
        cooldownSpriteBG.spriteName = cooldownSprite.spriteName;
        cooldownSprite.fillAmount = 0;

        this.abilityAction = abilityAction;
        this.cooldownDuration = cooldownDuration;

        SetAbilityType(abilityType);

        imageButton.isEnabled = false;

        imageButton.gameObject.GetComponent<UISprite>().atlas = (abilityType == AbilityTypes.Passive)? oldAtlas : grayScaleAtlas;

        Reset();
    }

    /// <summary>
    /// Activates the ability if the timer is not running. Restarts
    /// the cooldown timer once the ability has been pressed
    /// </summary>
    public void ActivateAbility()
    {
        if (duration > 0)
        {
            return;
        }

        if (abilityAction != null)
        {
            abilityAction();
        }

        imageButton.collider.enabled = true;
        imageButton.isEnabled = false;
        imageButton.gameObject.GetComponent<UISprite>().atlas = grayScaleAtlas;
        Reset();
    }

    /// <summary>
    /// Resets the UI to the cooldown stage
    /// </summary>
    public void Reset()
    {
        duration = cooldownDuration;
        cooldownSprite.fillAmount = (abilityType == AbilityTypes.Passive) ? 1 : 0;
    }

    private void Update()
    {
        // Update the cooldown only if we're an Auto or Active type and
        // we're in the proper gameState
        if (abilityType != AbilityTypes.Passive && duration > 0 && GameplayManager.Instance != null && 
            GameplayManager.Instance.StateMachine.CurrentState.Equals(GameplayStateMachine.GameState.GameStart))
        {
            duration -= Time.deltaTime;

            cooldownSprite.fillAmount = Mathf.Lerp(1, 0, duration / cooldownDuration);

            // Once the duration has ended, turn the button back on
            if (duration <= 0)
            {
                // Play sound
                SoundManager.GetInstance().PlayAbilityReady();

                imageButton.isEnabled = true;
                imageButton.collider.enabled = (abilityType == AbilityTypes.Active);
                imageButton.gameObject.GetComponent<UISprite>().atlas = oldAtlas;
            }
        }
    }

    protected override void OnDestroy()
    {
        abilityAction = null;
        base.OnDestroy();
    }
}
