/*
 * Drives a shader float named _Amount on a per-instance material copy from a lerp's progress. The
 * copy is made on the first value set, not in Start. Animate runs the lerp, and Return sets the
 * value straight to 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class LerpDissolveMaterial : LerpBehaviour
{
    [SerializeField]
    private Image _image;
    [SerializeField]
    private Material _use;

    private Material _loaded;
    private bool _overridden;

    private void Start()
    {
        if (_use == null)
        {
            return;
        }

        if (_image == null)
        {
            _image = GetComponent<Image>();
        }
    }

    /// <summary>
    /// Makes the copy at most once, guarded by _overridden. A missing material or Image leaves
    /// nothing made, and the next call tries again.
    /// </summary>
    private void OverrideMaterial()
    {
        if (_overridden)
        {
            return;
        }

        if (_use == null)
        {
            return;
        }

        if (_image == null)
        {
            _image = GetComponent<Image>();
        }

        if (_image == null)
        {
            return;
        }

        _loaded = new Material(_use);
        if (_loaded == null)
        {
            return;
        }
        _image.material = _loaded;
        _overridden = true;
    }

    protected override void LerpUpdate(float progress)
    {
        base.LerpUpdate(progress);

        SetAmount(progress);
    }

    /// <summary>
    /// Skips the set while no copy exists, as happens when _use is unassigned.
    /// </summary>
    private void SetAmount(float amount)
    {
        OverrideMaterial();

        if (_loaded == null)
        {
            return;
        }

        if (_image == null)
        {
            return;
        }

        _loaded.SetFloat("_Amount", amount);
        _image.SetMaterialDirty();
    }

    public void Animate()
    {
        LerpStart(0f);
    }

    public void Return()
    {
        SetAmount(0f);
    }

    /// <summary>
    /// Destroys the copy this component made, since the Image keeps using it otherwise.
    /// </summary>
    private void OnDestroy()
    {
        Destroy(_loaded);
    }
}
