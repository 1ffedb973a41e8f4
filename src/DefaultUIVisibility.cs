/*
 * Simplest visibility strategy: it switches its own GameObject on or off with no animation, so the
 * fast and normal variants behave the same.
 */
using UnityEngine;

public class DefaultUIVisibility : UIVisibilityManager.UIVisibility
{
    public override void Show()
    {
        this.gameObject.SetActive(true);
    }

    public override void Hide()
    {
        this.gameObject.SetActive(false);
    }

    public override void FastShow()
    {
        this.gameObject.SetActive(true);
    }

    public override void FastHide()
    {
        this.gameObject.SetActive(false);
    }
}
