/*
 * Visibility strategy that plays a show clip or a hide clip on an Animation component. The fast
 * variants jump straight to the clip's last frame. Hide can also deactivate the animated object
 * once its clip has run, using a coroutine on this component.
 */
using UnityEngine;
using System.Collections;

public class AnimatingUIVisibility : UIVisibilityManager.UIVisibility
{
    [SerializeField]
    private Animation anim;
    [SerializeField]
    private AnimationClip showClip;
    [SerializeField]
    private AnimationClip hideClip;
    
    [SerializeField]
    private bool hideAfterAnimation;

    [SerializeField]
    private bool showOnEnable;

    private void OnEnable() 
    {
        if (showOnEnable) { Show(); }
    }
    
    public override void Show()
    {
        StopAllCoroutines();
        anim.gameObject.SetActive(true);
        anim.clip = showClip;
        // Rewinding before Play restarts the clip from its start, even if it is already playing.
        anim.Rewind();
        anim.Play();
    }

    public override void Hide()
    {
        anim.clip = hideClip;
        anim.Rewind();
        anim.Play();
        if (hideAfterAnimation)
        {
            StartCoroutine(DelayHide(hideClip.length));
        }
    }

    public override void FastShow()
    {
        StopAllCoroutines();
        anim.gameObject.SetActive(true);
        anim.clip = showClip;
        anim.Rewind();
        // Setting the time to the clip length makes the first sampled frame the end pose, so the
        // screen appears fully shown at once.
        anim[showClip.name].time = anim[showClip.name].length;
        anim.Play();
    }

    public override void FastHide()
    {
        anim.clip = hideClip;
        anim.Rewind();
        anim[hideClip.name].time = anim[hideClip.name].length;
        anim.Play();
        
        if (hideAfterAnimation)
        {
            // Even a zero wait resumes on a later frame, so the object is deactivated after this
            // call returns, not during it.
            StartCoroutine(DelayHide(0));
        }
    }
    
    private IEnumerator DelayHide(float duration)
    {
        yield return new WaitForSeconds(duration);
        anim.gameObject.SetActive(false);
    }
}
