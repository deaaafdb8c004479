/*
 * Base for timed animations: LerpStart arms it, Update advances progress over _lerpTime and passes
 * the curve value to LerpUpdate each frame, stopping after reporting progress 1.
 */
using UnityEngine;

public abstract class LerpBehaviour : MonoBehaviour
{
    [SerializeField, Header("Lerp Data")]
    private AnimationCurve _lerpCurve;
    [SerializeField]
    private float _lerpTime = 0.3f;

    private bool _active;
    private float _lerpProgress;

    private void Awake()
    {
        LerpReset();
    }

    private void Update()
    {
        if (!_active)
        {
            return;
        }

        // With _lerpTime 0.3 and a 0.1 s frame, progress grows by about 0.33, so it ends on the
        // third frame.
        _lerpProgress += Time.deltaTime / _lerpTime;

        if (_lerpProgress >= 1f)
        {
            _lerpProgress = 1f;
            _active = false;
        }

        LerpUpdate(_lerpCurve.Evaluate(_lerpProgress));
    }

    protected virtual void LerpUpdate(float progress)
    {
    }

    protected virtual void LerpReset()
    {
        _active = false;
        _lerpProgress = 0f;
    }

    protected void LerpStart(float initialProgress = 0f)
    {
        _active = true;
        _lerpProgress = initialProgress;
    }

    public void SetLerpTime(float time)
    {
        _lerpTime = time;
    }
}
