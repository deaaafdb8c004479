/*
 * Adds animated open and close to popups. BeginPopup and Close each start AnimationDelay. That
 * coroutine can wait for screen fades, plays sounds, fades the background, fires the Animator
 * trigger, and polls until the animator settles in the open or close state. IsAnimating stays true
 * the whole time, and Close calls made then are dropped. Once the state is reached,
 * BeginPostAnimation or ClosePostAnimation runs, and ClosePostAnimation is what calls the base
 * Close.
 */
using System.Collections;
using UnityEngine;
using UserInterface.System;

public class AnimatedPopupControl : PopupControl
{
    #region VARIABLES

    /// <summary>
    /// These must match the Animator's state names, since the wait loop checks them with IsName.
    /// </summary>
    private const string OPEN_ANIM = "PopupOnscreen";
    private const string CLOSE_ANIM = "PopupOutscreen";

    [SerializeField]
    private Animator _animationController;
    [SerializeField]
    private LerpImageColor _backgroundFade;

    protected bool IsAnimating { get; private set; }

    #endregion

    #region VIRTUAL METHODS

    public virtual void BeginPreAnimation()
    {
    }

    public virtual void BeginPostAnimation()
    {
    }

    /// <summary>
    /// Runs only after the close animation settles. An override that skips base.Close leaves the
    /// popup up.
    /// </summary>
    public virtual void ClosePostAnimation()
    {
        base.Close();
    }

    #endregion

    public override void BeginPopup()
    {
        base.BeginPopup();
        StartCoroutine(AnimationDelay(true, BeginPostAnimation));
    }

    public override void Close()
    {
        if (IsAnimating)
        {
            return;
        }

        // The base Close is not called here; it happens later through ClosePostAnimation.
        StartCoroutine(AnimationDelay(false, ClosePostAnimation));
    }

    protected virtual bool WaitForLoad()
    {
        return false;
    }

    /// <summary>
    /// Subclasses return false to keep the fade's own target colour.
    /// </summary>
    protected virtual bool OverrideBackgroundFadeAmount()
    {
        return true;
    }

    private void SetBackgroundAmount()
    {
        if (!OverrideBackgroundFadeAmount() || _backgroundFade == null)
        {
            return;
        }
        _backgroundFade.OverrideTargetColor(new Color(0f, 0f, 0f, 220f / 255f));
    }

    /// <summary>
    /// true hides the background overlay and false shows it again.
    /// </summary>
    public void RemoveOverlay(bool isRemove = true)
    {
        _backgroundFade.gameObject.SetActive(!isRemove);
    }

    private IEnumerator AnimationDelay(bool open, System.Action callback)
    {
        bool targetStateReached = false;

        IsAnimating = true;

        // Only when a subclass asks: waits until FadeManager is neither fading nor faded.
        if (WaitForLoad())
        {
            while (FadeManager.IsFadeActive || FadeManager.IsFaded)
            {
                yield return null;
            }
        }

        yield return null;

        if (open)
        {
            AudioPool.Instance.PlaySound(Audio.GetClip("panelWooshOff"));
            if (_backgroundFade != null)
            {
                _backgroundFade.SetStatus(true);
            }
        }
        else
        {
            AudioPool.Instance.PlaySound(Audio.GetClip("buttonTapClose"));
            AudioPool.Instance.PlaySound(Audio.GetClip("panelWooshOff"));
            if (_backgroundFade != null)
            {
                _backgroundFade.SetStatus(false);
            }
        }

        yield return null;

        BeginPreAnimation();

        _animationController.SetTrigger(open ? "Open" : "Close");
        // Waits one frame so the Animator can take the trigger before the state is polled.
        yield return null;

        while (!targetStateReached)
        {
            // The state is read only outside a transition, so the loop ends once the target state
            // is fully entered.
            if (!_animationController.IsInTransition(0))
            {
                AnimatorStateInfo stateInfo = _animationController.GetCurrentAnimatorStateInfo(0);
                targetStateReached = stateInfo.IsName(open ? OPEN_ANIM : CLOSE_ANIM);
            }

            yield return new WaitForEndOfFrame();
        }

        // Cleared before the callback, so a callback can start another Close.
        IsAnimating = false;

        if (callback != null)
        {
            callback();
        }
    }
}
