/*
 * Fades a CanvasGroup in or out from the lerp progress that LerpBehaviour supplies, and lets it
 * block raycasts and take input only when it is nearly fully visible. SetVisible starts an
 * animated fade, and SetVisibleInstant jumps straight to the end alpha. Start reads the initial
 * state from the group's current alpha unless one of those two methods ran first.
 */
using UnityEngine;


public class LerpCanvasGroup : LerpBehaviour
{
    /// <summary>
    /// Alpha above this counts as shown, both when Start reads the initial state and when SetAlpha
    /// enables input.
    /// </summary>
    private const float _DISABLE_THRESHOLD = .99f;
    
    [SerializeField]
    private CanvasGroup _applyTo;
    [SerializeField]
    private bool _neverInteract;
    [SerializeField]
    private bool _alwaysInteract;
    
    // Are we showing or hiding?
    private bool _show;
    // Was the preset (ie start value) already determined?
    private bool _preset;
    
    private void Start()
    {
        if (_applyTo == null)
        {
            _applyTo = GetComponent<CanvasGroup>();
        }
        
        if (_applyTo == null)
        {
            return;
        }
        
        if (_preset)
        {
            // Somebody already set us up with an initial value
            return;
        }
        
        _show = _applyTo.alpha > _DISABLE_THRESHOLD;
        _preset = true;
    }

    protected override void LerpUpdate(float progress)
    {
        base.LerpUpdate(progress);
        
        // Fading in maps progress directly to alpha, and fading out inverts it, so progress 0.25
        // gives alpha 0.75.
        SetAlpha(_show ? progress : 1f - progress);
    }
    
    private void SetAlpha(float amount)
    {
        if (_applyTo == null)
        {
            _applyTo = GetComponent<CanvasGroup>();
        }
        
        if (_applyTo == null)
        {
            return;
        }
        
        _applyTo.alpha = amount;
        // Input is enabled only above the threshold, so a group that is still fading in can't be
        // clicked until its alpha passes 0.99.
        _applyTo.blocksRaycasts = amount > _DISABLE_THRESHOLD;
        _applyTo.interactable = amount > _DISABLE_THRESHOLD;
        
        if (_neverInteract)
        {
            _applyTo.blocksRaycasts = false;
            _applyTo.interactable = false;
        }
        // This is checked after _neverInteract, so _alwaysInteract wins when both are set.
        if (_alwaysInteract)
        {
            _applyTo.blocksRaycasts = true;
            _applyTo.interactable = true;
        }
    }
    
    public bool GetVisible()
    {
        return _show;
    }
    
    public void SetVisible(bool show)
    {
        // Once a state is known, a call for the current state does nothing, so a running fade is
        // not restarted. The first call always fades.
        if (_show == show && _preset)
        {
            return;
        }
        
        _preset = true;
        _show = show;
        
        LerpStart(0f);
    }

    public void SetVisibleInstant(bool show)
    {
        _preset = true;
        _show = show;

        // Applies the end alpha at once; the input flags follow the same threshold and override
        // rules as a fade.
        SetAlpha(_show ? 1f : 0f);
    }
}
