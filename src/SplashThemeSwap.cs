using ParseModule;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

/// <summary>
/// Handles the color scheme and sprite swapping for the Splash Screen.
/// </summary>
public class SplashThemeSwap : MonoBehaviour 
{
    [FormerlySerializedAs("_signSprite")]
    [SerializeField]
    [Tooltip("Sprite that will hold the changing Title.")]
    private Image _actingSprite;
    [SerializeField]
    [Tooltip("Forces the game to load the sprite as a resource if the sprite can't be found.")]
    private bool _resourceLoadDefault;
    [SerializeField]
    [Tooltip("Prefix to tag on to all titles.")]
    private string _themePrefix;
    [SerializeField]
    [Tooltip("Titles to swap with for different themes.")]
    private string[] _swapSprites;
    [SerializeField]
    [Tooltip("Resizes the image if the size of the new sprite does not match the inital size.")]
    private bool _resizeSprite;

    /// <summary>
    /// Sets the sprite on initialization.
    /// </summary>
    private void Start()
    {
        Sprite newSprite = GetSprite();
        _actingSprite.sprite = newSprite;

        if (_resizeSprite)
        {
            UpdateSpriteSize(newSprite);
        }
    }
    /// <summary>
    /// Gets sprite to display.
    /// </summary>
    /// <returns></returns>
    private Sprite GetSprite()
    {
        // Index 0 is the default theme. Any theme outside the array, with an empty entry, or with
        // a missing asset falls back to entry 0.
        int currentIndex = (int)ThemeMediator.Current;

        // If there is no swap needed or the asset doesn't exist, default to generic.
        if (currentIndex <= 0 ||
            currentIndex >= _swapSprites.Length ||
            string.IsNullOrEmpty(_swapSprites[currentIndex]) ||
            !AssetLibrary.AssetExists(_themePrefix + _swapSprites[currentIndex]))
        {
            // The fallback can load from Resources instead, so the default still shows when the
            // asset library lacks it. _swapSprites must have at least one entry.
            return _resourceLoadDefault ?
                Resources.Load<Sprite>(_themePrefix + _swapSprites[0]) :
                AssetLibrary.Load<Sprite>(_themePrefix + _swapSprites[0]);
        }

        // Load the indexed resource from the asset library.
        return AssetLibrary.Load<Sprite>(_themePrefix + _swapSprites[currentIndex]);
    }
    /// <summary>
    /// Resizes the icon if needed.
    /// </summary>
    /// <param name="newSprite">New sprite that is being used.</param>
    private void UpdateSpriteSize(Sprite newSprite)
    {
        RectTransform rect = _actingSprite.transform as RectTransform;

        if (rect == null)
        {
            return;
        }

        // Bounds are in world units, so multiplying by pixels per unit gives the native pixel
        // size. Example: 2 units at 100 ppu gives 200.
        rect.sizeDelta = newSprite.bounds.size * newSprite.pixelsPerUnit;
    }
}
