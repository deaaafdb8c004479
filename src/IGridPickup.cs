/// <summary>
/// The behaviour of a pickup placed on a grid tile.
/// </summary>
public interface IGridPickup
{
	GridPickup Pickup { get; set; }
	void Init(GridPickup pickup, float duration);
	void TriggerPickup();
	void DestroyPickup();
}
