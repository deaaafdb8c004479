using UnityEngine;

/// <summary>
/// Turns downloaded pictures into sprites for the UI.
/// </summary>
public static class SpriteTools
{
    /// <summary>
    /// A sprite over the whole texture, pivoted in its centre; a missing texture gives no sprite.
    /// </summary>
    public static Sprite SpriteFromTexture(Texture2D texture)
    {
        if (texture == null)
        {
            return null;
        }

        return Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
    }
}
