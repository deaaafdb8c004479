using UnityEngine;

/// <summary>
/// The marker under the finger while a line is drawn; sized to the grid, hidden when the finger
/// lifts.
/// </summary>
public class GridCursor : MonoBehaviour
{
	private SpriteRenderer _renderer;

	private void Awake()
	{
		_renderer = gameObject.AddComponent<SpriteRenderer>();
		_renderer.enabled = false;
	}

	public void AdjustSize(float size)
	{
		transform.localScale = new Vector3(size, size, 1);
	}

	public void MoveMouseCursor(Vector3 position)
	{
		_renderer.enabled = true;
		transform.position = new Vector3(position.x, position.y, transform.position.z);
	}

	public void EndMouseCursor()
	{
		_renderer.enabled = false;
	}
}
