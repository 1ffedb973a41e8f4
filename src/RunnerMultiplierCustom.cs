using UnityEngine;

/// <summary>
/// A UI Custom class for the multiplier progress bar
/// </summary>
public class RunnerMultiplierCustom : UICustomManager.UICustom
{
    [SerializeField]
    private UISprite fillSprite; // The progress bar fill sprite

    [SerializeField]
    private UILabel multiplierLabel; // The multiplier label

    [SerializeField]
    private Animator emphasisAnimator; // The emphasis animator object

    /// <summary>
    /// Sets the fill level of the progress bar
    /// </summary>
    /// <param name="percentage">The percentage to set the progress bar to</param>
    public void SetFill(float percentage)
    {
        fillSprite.fillAmount = Mathf.Clamp(percentage, 0, 1);
    }

    /// <summary>
    /// Sets the multiplier text to display
    /// </summary>
    /// <param name="multiplier">The multiplier to display</param>
    public void SetMultiplier(int multiplier)
    {
        multiplierLabel.text = multiplier + "x";
    }

    /// <summary>
    /// Plays the emphasis animation
    /// </summary>
    public void PlayEmphasisAnimation()
    {
        emphasisAnimator.Play("scale_emphasis");
    }
}
