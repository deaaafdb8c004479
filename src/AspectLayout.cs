using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Layout element that forces elements to match aspect ratio.
/// </summary>
public class AspectLayout : LayoutElement
{
    #region Unity

    /// <summary>
    /// Work out our width when using height -> width.
    /// </summary>
    public override void CalculateLayoutInputHorizontal()
    {
        // WidthFromHeight sets only the minimum width, as height multiplied by ratio. With the
        // default ratio of 0.5, a height of 200 gives a width of 100.
        switch (scaleMethod)
        {
            case AspectScaleMethod.WidthFromHeight:
                minWidth = RectTrans.sizeDelta.y * ratio;
                break;
            default:
                base.CalculateLayoutInputHorizontal();
                break;
        }
    }

    /// <summary>
    /// Work out our height when using width -> height.
    /// </summary>
    public override void CalculateLayoutInputVertical()
    {
        switch (scaleMethod)
        {
            case AspectScaleMethod.HeightFromWidth:
                // The minimum height is width multiplied by ratio. SetDirty asks for another
                // layout pass so the new value is used.
                minHeight = RectTrans.sizeDelta.x * ratio;
                SetDirty();
                break;
            default:
                base.CalculateLayoutInputVertical();
                break;
        }
    }

    #endregion

    #region Members

    public AspectScaleMethod scaleMethod;
    public float ratio = 0.5f;
    private RectTransform rectTrans;

    private RectTransform RectTrans
    {
        get
        {
            return rectTrans ?? (rectTrans = GetComponent<RectTransform>());
        }
    }

    #endregion
}
