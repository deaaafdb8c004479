/*
 * Loops a shader float named _Amount on a private copy of an Image's material, shaped by an
 * animation curve and run at a random per-instance speed.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugQuickplayCoverLerp : MonoBehaviour
{
    [SerializeField]
    private Image _image;
    [SerializeField]
    private Material _use;
    [SerializeField]
    private AnimationCurve _curve;

    private float _ticker;
    private Material _loaded;
    private float _multAmount = .5f;

    private void Start()
    {
        _loaded = new Material(_use);
        _image.material = _loaded;
        // Progress gains 0.1 to 0.4 per second, so one loop takes between 2.5 and 10 seconds.
        _multAmount = Random.Range(.1f, .4f);
    }

    private void Update()
    {
        _ticker += Time.deltaTime * _multAmount;
        // Wraps progress back into 0 to 1, so 1.05 becomes 0.05 and the curve repeats.
        _ticker %= 1f;

        SetProgress(_ticker);
    }

    private void SetProgress(float progress)
    {
        _loaded.SetFloat("_Amount", _curve.Evaluate(progress));
        _image.SetMaterialDirty();
    }

    private void OnDestroy()
    {
        Destroy(_loaded);
    }
}
