/*
 * Sets a panel's vertical anchored position from the screen's aspect ratio, once in Start and
 * again on each resolution change. The handler is removed in OnDestroy.
 */
using UnityEngine;
using UserInterface.System;

[RequireComponent(typeof(RectTransform))]
public class MapLeftPanelLayout : MonoBehaviour
{
    [SerializeField]
    private RectTransform _rectTransform;
    [SerializeField]
    private float _overY;
    [SerializeField]
    private float _underY = -109.0f;
    [SerializeField]
    private float _overAspect = .975f;

    private void Start()
    {
        SetPos(ResolutionDetector.Instance.CurrentResolution, ResolutionDetector.IsPortrait());
        ResolutionDetector.ResolutionChanged += SetPos;
    }

    private void OnDestroy()
    {
        ResolutionDetector.ResolutionChanged -= SetPos;
    }

    private void SetPos(IntVector2 newRes, bool isPortrait)
    {
        // The float cast avoids integer division. 1024x768 gives 1.33, above 0.975, so _overY is
        // used. 768x1024 gives 0.75, so _underY is used. The x position is kept.
        _rectTransform.anchoredPosition = new Vector2(_rectTransform.anchoredPosition.x,
            (float) newRes.x/newRes.y > _overAspect ? _overY : _underY);
    }
}
