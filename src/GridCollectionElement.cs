/// <summary>
/// A path tile holding food of one animal. Only that animal's line may pass it, and the home of
/// that line only takes the animal once its line has passed the food.
/// </summary>
public class GridCollectionElement : GridEmptyElement, IGridElement
{
	// Line whose animal eats this food.
	public int OwnerLineId { get; set; }

	// Collected once the owner's line has passed through the tile.
	public new bool VerifyPointCompletion()
	{
		return CompletedElement;
	}

	public new bool CheckContinuePolling(GridElement element)
	{
		if (element.node.GetCurrentLineID() != OwnerLineId)
			return true;
		return base.CheckContinuePolling(element);
	}
}
