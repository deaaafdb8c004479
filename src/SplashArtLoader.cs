using System;
using ParseModule;
using UnityEngine;

/// <summary>
/// Handles the loading sprite for the generic screen art.
/// </summary>
public class SplashArtLoader : MonoBehaviour
{
    [SerializeField]
    [Tooltip("Prefix to tag on to all themes.")]
    private string _bgPrefix;
    [SerializeField]
    [Tooltip("Sprite that will hold the changing Title.")]
    private SpriteRenderer _bgSprite;
    /// <summary>
    /// Loads the card on initialization.
    /// </summary>
    private void Start()
    {
        if (_bgSprite == null)
        {
            return;
        }

        Sprite loadedBg = GetBgSprite();
        // Keeps the sprite set in the scene when nothing loads.
        if (loadedBg == null)
        {
            return;
        }
        _bgSprite.sprite = loadedBg;
    }
    /// <summary>
    /// Gets the card for the current theme, or returns the default.
    /// </summary>
    /// <returns>The card.</returns>
    private Sprite GetBgSprite()
    {
        // The theme's enum name is added to the prefix. If no asset has that name, the "Default"
        // asset is loaded instead.
        string theme = Enum.GetName(typeof(ThemeMediator.Theme), ThemeMediator.Current);
        if (!AssetLibrary.AssetExists(_bgPrefix + theme))
        {
            theme = "Default";
        }
        return AssetLibrary.Load<Sprite>(_bgPrefix + theme);
    }
}
