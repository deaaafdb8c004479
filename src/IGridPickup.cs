/// <summary>
/// The behaviour of a pickup placed on a grid tile.
/// </summary>
public interface IGridPickup
{
	void Init(GridPickup pickup, float duration);
	void DestroyPickup();
}
