using UnityEngine;

/// <summary>
/// The scene object of one grid tile. Its node holds the tile's kind and line state and is swapped
/// when the level marks the tile as a start, home, bridge, food or blocked tile.
/// </summary>
public class GridElement : MonoBehaviour
{
	public IGridElement node;

	// Creates a tile object with a sprite and a collider, holding an empty node.
	public static GridElement Dispense(Sprite blankSprite, Vector2 tileSize, IntVector2 gridPosition)
	{
		GameObject tile = new GameObject("Tile");
		GridElement element = tile.AddComponent<GridElement>();

		SpriteRenderer sprite = tile.AddComponent<SpriteRenderer>();
		sprite.sprite = blankSprite;

		BoxCollider collider = tile.AddComponent<BoxCollider>();
		collider.size = new Vector3(tileSize.x, tileSize.y, 0.5f);

		GridEmptyElement empty = new GridEmptyElement();
		empty.Sprite = sprite;
		empty.SpritePos = tile.transform;
		empty.GridPosition = gridPosition;
		empty.Collider = collider;
		empty.Init();
		element.node = empty;

		return element;
	}
}
