using UnityEngine;

/// <summary>
/// The sprites, line particle and line sound of one animal, loaded from
/// Resources/SpritePackages/SpritePackage_&lt;id&gt;. Sprites are listed in SpriteDefinitions order.
/// </summary>
public class GridSpritePackage : MonoBehaviour
{
	public Sprite[] sprites;
	public GameObject particle;
	public AudioClip pathSound;

	// Null when the package holds no sprite of that type.
	public Sprite GetPackageSprite(SpriteDefinitions.SpriteTypes type)
	{
		int index = (int)type;
		if (sprites == null || index >= sprites.Length)
			return null;
		return sprites[index];
	}

	public GameObject GetParticle()
	{
		return particle;
	}

	public AudioClip GetPathSound()
	{
		return pathSound;
	}
}
