using UnityEngine;
using UserInterface.System;

/// <summary>
/// Each frame, moves the horizontal pivot of a rect so the story stays focused in portrait and
/// landscape.
/// </summary>
public class StoryFocus : MonoBehaviour 
{
    [SerializeField]
    [Tooltip("The rect to set the focus on.")]
    private RectTransform _pivotMod;
    /// <summary>
    /// Determines from play area, 0 is on the left, 1 is on the right, 0.5 centered.
    /// </summary>
    public float focus;
    [SerializeField]
    [Tooltip("Landscape position to use if portrait focus is not used.")]
    private float _landscapeFocus = 0.5f;
    /// <summary>
    /// Orients the screen vertical when needed.
    /// </summary>
    private void Update()
    {
        if (_pivotMod == null)
        {
            return;
        }

        // Runs every frame so it follows orientation changes. Portrait uses the animatable focus
        // value, landscape the fixed one, and the vertical pivot is kept.
        _pivotMod.pivot = new Vector2(ResolutionDetector.IsPortrait() ? focus : _landscapeFocus, _pivotMod.pivot.y);
    }
}
