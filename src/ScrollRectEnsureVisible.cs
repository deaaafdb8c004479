using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scrolls a ScrollRect so a chosen child is centred in the container, either instantly or
/// animated.
/// </summary>
[RequireComponent(typeof(ScrollRect))]
public class ScrollRectEnsureVisible : LerpBehaviour
{
    [SerializeField]
    [Header("Scroll Data")]
    private bool _snap;

    [SerializeField]
    private RectTransform _containerRect;

    private ScrollRect _scrollRect;
    private RectTransform _scrollTransform;
    private RectTransform _content;

    private Vector2 _startPos;
    private Vector2 _targetPos;

    private void Awake()
    {
        _scrollRect = GetComponent<ScrollRect>();
        _scrollTransform = _scrollRect.transform as RectTransform;
        _content = _scrollRect.content;

        if (_containerRect == null)
            _containerRect = GetComponent<RectTransform>();
    }

    public void CenterOnItem(RectTransform target)
    {
        // This stuff is all sorts of unintuitive, follow along with the comments.

        Vector3 itemCenterPoint = GetWorldPointInWidget(_scrollTransform, GetWidgetWorldPoint(target));
        Vector3 thisCenterPoint = GetWorldPointInWidget(_scrollTransform, GetWidgetWorldPoint(_containerRect));

        // Diff = origin - target.
        // If we do (current - diff), we'll go toward origin by moving away from target because we invert diff.
        Vector3 diff = thisCenterPoint - itemCenterPoint;
        diff.z = 0f;

        // Only move along axes we actually scroll in.
        if (!_scrollRect.horizontal)
            diff.x = 0f;

        if (!_scrollRect.vertical)
            diff.y = 0f;

        // Scrollable distance is content size minus viewport size; normalized position spans
        // exactly that range.
        float contentWidth = _content.rect.size.x - _scrollTransform.rect.size.x;
        float contentHeight = _content.rect.size.y - _scrollTransform.rect.size.y;

        // If we're on something with no size (list is 1 or 0 elements), just disable the division for that axis.
        Vector2 percentOverflow = new Vector2(Mathf.Abs(contentWidth) > Mathf.Epsilon ? diff.x / contentWidth : 0f,
                                    Mathf.Abs(contentHeight) > Mathf.Epsilon ? diff.y / contentHeight : 0f);

        // Clamp the result so it doesn't go offscreen.
        Vector2 result = _scrollRect.normalizedPosition - percentOverflow;
        // Elastic and Clamped rects must stay within 0 to 1; only Unrestricted may go past.
        if (_scrollRect.movementType != ScrollRect.MovementType.Unrestricted)
        {
            result.x = Mathf.Clamp01(result.x);
            result.y = Mathf.Clamp01(result.y);
        }

        if (_snap)
            _scrollRect.normalizedPosition = result;
        else
        {
            // The animation starts from where the rect is now, not from the last target.
            _startPos = _scrollRect.normalizedPosition;
            _targetPos = result;
            LerpStart();
        }
    }

    private Vector3 GetWidgetWorldPoint(RectTransform target)
    {
        //pivot position + item size has to be included
        Vector3 pivotOffset = new Vector3((0.5f - target.pivot.x) * target.rect.size.x,
                                                (0.5f - target.pivot.y) * target.rect.size.y,
                                                0f);

        Vector3 localPosition = target.localPosition + pivotOffset;
        // localPosition is in the parent's space, so the parent converts it to world space.
        return target.parent.TransformPoint(localPosition);
    }

    private Vector3 GetWorldPointInWidget(RectTransform target, Vector3 worldPoint)
    {
        return target.InverseTransformPoint(worldPoint);
    }

    protected override void LerpUpdate(float progress)
    {
        base.LerpUpdate(progress);

        _scrollRect.normalizedPosition = Vector2.Lerp(_startPos, _targetPos, progress);
    }
}
