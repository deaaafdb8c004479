/*
 * Slides a RectTransform between its position at reset and that position plus _offsetPosition;
 * Offset(true) moves out, Offset(false) back, each starting from where the transform currently
 * sits.
 */
using UnityEngine;

public class LerpBetween : LerpBehaviour
{
    [SerializeField, Header("Positional Data")]
    private RectTransform _targetTransform = null;
    [SerializeField]
    private Vector2 _offsetPosition;

    private bool _toggled = false;
    private Vector2 _originalPosition;
    private Vector2 _targetPosition;
    private Vector2 _lerpOrigin;
    private Vector2 _lerpTarget;

    protected override void LerpReset()
    {
        base.LerpReset();

        // The home point is whatever the transform holds when reset runs; the base Awake runs it
        // once.
        _originalPosition = _targetTransform.anchoredPosition;
        _targetPosition = _originalPosition + _offsetPosition;
        _targetTransform.anchoredPosition = _originalPosition;

        _toggled = false;
    }

    public void Offset(bool show = true)
    {
        if (_toggled == show)
        {
            return;
        }

        _toggled = show;
        _lerpTarget = _toggled ? _targetPosition : _originalPosition;
        // Starting from the current position lets a reversal mid-slide continue without a jump.
        _lerpOrigin = _targetTransform.anchoredPosition;

        LerpStart();
    }

    protected override void LerpUpdate(float progress)
    {
        base.LerpUpdate(progress);

        _targetTransform.anchoredPosition = Vector2.Lerp(_lerpOrigin, _lerpTarget, progress);
    }
}
