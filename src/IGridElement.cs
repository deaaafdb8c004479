using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The behaviour of one kind of grid tile (empty, start, home, shared home, bridge, food, blocked).
/// GridInput asks the tile under the finger through these methods whether a line may enter, pass,
/// collide or backtrack, and tells it when a line enters or leaves it.
/// </summary>
public interface IGridElement
{
	SpriteRenderer Sprite { get; set; }
	Transform SpritePos { get; set; }
	IntVector2 GridPosition { get; set; }
	List<GridElement> TileInputs { get; set; }
	string BackgroundIdentifier { get; set; }
	int SpriteId { get; set; }
	List<int> LineIds { get; set; }

	// True when the line may not leave this tile towards element.
	bool LeftTileLogic(GridElement element);
	bool CheckSourcePointReset(GridElement element);
	// True when this tile counts as done for a home that requires it.
	bool VerifyPointCompletion();
	bool CheckValidInput(GridElement element);
	// True when a line coming from element may not move onto this tile.
	bool CheckContinuePolling(GridElement element);
	// True when another line than element's holds this tile.
	bool CheckOtherCollision(GridElement element);
	void ResetElement();
	void BacktrackElement(GridElement element);
	void EnterElement(GridElement element);
	void ExitElement(GridElement element, GridElement lastElement);
	GridElement GetTileInput(GridElement element);
	GridElement GetTileOutput(GridElement element);
	void SetInput(GridElement element);
	void ClearOutput(GridElement element);
	int GetCurrentLineID();
}
