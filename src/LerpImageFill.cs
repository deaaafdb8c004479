/*
 * Animates an Image's fillAmount from the last value toward a new target, shaping the interpolated
 * value with _fillCurve; SetTarget starts the move and returns the curve value the fill will end
 * at.
 */
using UnityEngine;
using UnityEngine.UI;

public class LerpImageFill : LerpBehaviour
{
    [SerializeField, Header("Image Data")]
    private Image _imageTarget = null;
    [SerializeField]
    protected AnimationCurve _fillCurve;

    protected Image ImageTarget
    {
        get
        {
            if (_imageTarget == null)
            {
                _imageTarget = gameObject.GetComponent<Image>();
            }

            return _imageTarget;
        }
    }

    private float _lerpOrigin = 0f;
    private float _lerpTarget = 0f;
    private float _previousValue = 0f;
    protected float PreviousValue { get { return _previousValue; } }

    protected override void LerpUpdate(float progress)
    {
        base.LerpUpdate(progress);

        _previousValue = Mathf.Lerp(_lerpOrigin, _lerpTarget, progress);
        ImageTarget.fillAmount = _fillCurve.Evaluate(_previousValue);
    }

    public virtual float SetTarget(float newTarget)
    {
        LerpStart();

        // Starting from the last interpolated value lets a new target interrupt a running fill
        // without a jump.
        _lerpOrigin = _previousValue;
        _lerpTarget = Mathf.Clamp01(newTarget);

        return _fillCurve.Evaluate(_lerpTarget);
    }
}
