/*
 * Fades an Image between two colours: SetStatus(true) runs from _originalColor to _targetColor,
 * SetStatus(false) runs back, and reset snaps to the original colour.
 */
using UnityEngine;
using UnityEngine.UI;

public class LerpImageColor : LerpBehaviour
{
    [SerializeField, Header("Image Data")]
    private Image _imageTarget = null;
    [SerializeField]
    private Color _originalColor = Color.white;
    [SerializeField]
    private Color _targetColor = new Color(1f, 1f, 1f, 0f);

    private bool _inverse = false;

    public void SetColors(Color original, Color target)
    {
        _originalColor = original;
        _targetColor = target;

        LerpReset();
    }

    public void SetStatus(bool lerped)
    {
        // Asking for the state already set is ignored, so a running fade is not restarted.
        if (_inverse == lerped)
        {
            return;
        }

        _inverse = lerped;
        LerpStart();
    }

    protected override void LerpReset()
    {
        if (_imageTarget == null)
        {
            // Falls back to the Image on the same object when none was assigned; reset runs from
            // Awake, so this happens before any fade.
            _imageTarget = GetComponent<Image>();
        }

        base.LerpReset();
        _inverse = false;
        SetImageColor(_originalColor);
    }

    protected override void LerpUpdate(float progress)
    {
        base.LerpUpdate(progress);

        if (!_inverse)
        {
            // This direction starts from _targetColor, not from the colour currently shown.
            SetImageColor(Color.Lerp(_targetColor, _originalColor, progress));
        }
        else
        {
            SetImageColor(Color.Lerp(_originalColor, _targetColor, progress));
        }
    }

    private void SetImageColor(Color newColor)
    {
        if (_imageTarget == null)
        {
            return;
        }

        _imageTarget.color = newColor;
    }

    public void OverrideTargetColor(Color newColor)
    {
        _targetColor = newColor;
    }
}
