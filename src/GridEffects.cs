using System.Collections;
using UnityEngine;

/// <summary>
/// Puts a new line sprite on a tile with a short pop of the tile.
/// </summary>
public class GridEffects : MonoBehaviour
{
	private const float _POP_TIME = 0.15f;
	private const float _POP_SCALE = 1.2f;

	private static GridEffects _instance;

	public static GridEffects Instance
	{
		get { return _instance != null ? _instance : (_instance = FindObjectOfType(typeof(GridEffects)) as GridEffects); }
	}

	public void SpawnTileEffect(Sprite sprite, Transform spritePos, SpriteRenderer renderer, IGridElement element = null)
	{
		renderer.sprite = sprite;
		StartCoroutine(Pop(spritePos));
	}

	// Scales the tile up and back to its normal size.
	private IEnumerator Pop(Transform tile)
	{
		float i = 0;
		while (i < 1 && tile != null)
		{
			i += Time.deltaTime / _POP_TIME;
			float scale = Mathf.Lerp(_POP_SCALE, 1, i);
			tile.localScale = new Vector3(scale, scale, 1);
			yield return null;
		}
	}
}
