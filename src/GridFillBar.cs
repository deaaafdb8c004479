/*
 * Extends the lerped image fill bar with star markers and a roadblock mode. SetStarLocations maps
 * each star threshold through the inherited _fillCurve and places its marker between
 * -_edgePosition and +_edgePosition. SetTarget shows each star animator whose curved threshold is
 * at or below the returned target and toggles that star's particles. Each lerp frame fills the
 * roadblock image with the remainder, tints the bar by its fill, toggles trail particles and
 * stretches a glow to the fill edge. SetRoadblock swaps two sets of objects.
 */
using UnityEngine;
using UnityEngine.UI;

public class GridFillBar : LerpImageFill
{
    private const float _PARTICLE_THRESHOLD = 0.02f;

    [SerializeField]
    private Image _imageTargetRoadblock;

    [SerializeField]
    private GameObject[] _showWhenStandard;

    [SerializeField]
    private GameObject[] _showWhenRoadblock;

    [SerializeField]
    private GameObject _fillBarParticles;

    [SerializeField]
    [Header("Star Data")]
    private RectTransform[] _starTransforms;

    [SerializeField]
    private Animator[] _starAnimators;

    [SerializeField]
    private ParticleSystem[] _starParticles;

    [SerializeField]
    private float _edgePosition;

    [SerializeField]
    private RectTransform _glowRect;

    [SerializeField]
    private Color _startColor;

    [SerializeField]
    private Color _endColor;

    /// <summary>
    /// Set by SetStarLocations, which must run before SetTarget because the loop there reads its
    /// length.
    /// </summary>
    private float[] _normStars;
    private bool _isRoadblock;
    private bool _firstSet = true;
    private bool[] _starParticlesShowing;

    public void SetStarLocations(float oneStar, float twoStar, float threeStar)
    {
        SetStarLocations(new float[] { oneStar, twoStar, threeStar });
    }

    public void SetStarLocations(float[] starLocations)
    {
        // Only as many stars as there are marker transforms are used; extra locations are ignored.
        // Each location is clamped to 0–1 first.
        int amount = Mathf.Min(starLocations.Length, _starTransforms.Length);
        _normStars = new float[amount];

        for (int i = 0; i < amount; i++)
        {
            float loc = Mathf.Clamp01(starLocations[i]);
            float pos = _fillCurve.Evaluate(loc);
            _normStars[i] = pos;

            // Maps the curved 0–1 position across the bar. With _edgePosition 200 and pos 0.25,
            // the marker sits at -200 + 0.25 × 400 = -100.
            float location = -_edgePosition + ((pos) * (_edgePosition * 2));
            _starTransforms[i].anchoredPosition = new Vector2(location, _starTransforms[i].anchoredPosition.y);
        }
    }

    public void DisableStars()
    {
        for (int i = 0; i < _starTransforms.Length; i++)
            _starTransforms[i].gameObject.SetActive(false);
    }

    public override float SetTarget(float newTarget)
    {
        float target = base.SetTarget(newTarget);

        if (_starAnimators == null)
            return target;

        for (int i = 0; i < _starAnimators.Length && i < _normStars.Length; i++)
        {
            if (_starAnimators[i].gameObject.activeInHierarchy)
                _starAnimators[i].SetBool("Show", _normStars[i] <= target);
            PlayStarParticle(i, _normStars[i] <= target);
        }

        return target;
    }

    private void PlayStarParticle(int index, bool show)
    {
        // Sized to the particle array on first use. All flags start false, meaning not showing.
        if (_starParticlesShowing == null)
            _starParticlesShowing = new bool[_starParticles.Length];

        // Skipped when the state is unchanged, so particles restart only on a transition, not on
        // every SetTarget call.
        if (index >= _starParticlesShowing.Length || _starParticlesShowing[index] == show)
            return;

        _starParticlesShowing[index] = show;

        if (index < _starParticles.Length && _starParticles[index].gameObject.activeInHierarchy)
        {
            // Clearing and simulating to time zero resets the system, so Play starts from scratch
            // and Stop leaves no particles behind.
            _starParticles[index].Clear(true);
            _starParticles[index].Simulate(0f, true, true);
            if (show)
                _starParticles[index].Play(true);
            else
                _starParticles[index].Stop(true);
        }
    }

    protected override void LerpUpdate(float progress)
    {
        base.LerpUpdate(progress);

        // The roadblock image covers the unfilled part: with PreviousValue 0.3 it fills 0.7.
        _imageTargetRoadblock.fillAmount = 1f - PreviousValue;
        // Colour follows the fill: at fill 0.5 it is halfway between _startColor and _endColor.
        ImageTarget.color = Color.Lerp(_startColor, _endColor, ImageTarget.fillAmount);

        // Trail particles appear only above a fill of 0.02, so an almost empty bar shows none.
        if (_fillBarParticles != null)
            _fillBarParticles.SetActive(ImageTarget.fillAmount > _PARTICLE_THRESHOLD);

        if (_glowRect == null)
            return;

        // The glow's right anchor tracks the fill amount, so it ends at that fraction of its
        // parent's width.
        _glowRect.anchorMax = new Vector2(ImageTarget.fillAmount, _glowRect.anchorMax.y);
    }

    public void SetRoadblock(bool isRoadblock)
    {
        // _firstSet forces the first call to apply even when the mode equals the default false, so
        // both object sets get an initial active state.
        if (_isRoadblock == isRoadblock && !_firstSet)
            return;

        _firstSet = false;

        _isRoadblock = isRoadblock;

        for (int i = 0; i < _showWhenStandard.Length; i++)
        {
            _showWhenStandard[i].SetActive(!_isRoadblock);
        }

        for (int i = 0; i < _showWhenRoadblock.Length; i++)
        {
            _showWhenRoadblock[i].SetActive(_isRoadblock);
        }
    }
}
