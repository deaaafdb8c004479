/*
 * Answers every IGridElement check with a fixed value so that no line can use this tile.
 * CheckValidInput and CheckOtherCollision return false, CheckContinuePolling returns true, and
 * VerifyPointCompletion returns true, so the tile never holds back completion. The change methods
 * do nothing, so the state Init sets (one null input, line id -1) never changes; Init needs Sprite
 * assigned first.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A tile on no line of the level: it shows brambles and no line may enter it.
/// </summary>
public class GridBlockedElement : IGridElement
{
	public SpriteRenderer Sprite { get; set; }

	public Transform SpritePos { get; set; }

	public IntVector2 GridPosition { get; set; }

	public List<GridElement> TileInputs { get; set; }

	public string BackgroundIdentifier { get; set; }

	public int SpriteId { get; set; }

	public List<int> LineIds { get; set; }

	public void Init()
	{
		TileInputs = new List<GridElement>();
		TileInputs.Add(null);
		LineIds = new List<int>();
		LineIds.Add(-1);
		BackgroundIdentifier = "Blocked";
		Sprite.sprite = GridSprites.Instance.GetGlobalSprite(0);
	}

	/// <summary>
	/// Returning true refuses any step out of this tile.
	/// </summary>
	public bool LeftTileLogic(GridElement element)
	{
		return true;
	}

	public bool CheckSourcePointReset(GridElement element)
	{
		return false;
	}

	public bool VerifyPointCompletion()
	{
		return true;
	}

	public bool CheckValidInput(GridElement element)
	{
		return false;
	}

	public bool CheckContinuePolling(GridElement element)
	{
		return true;
	}

	public bool CheckOtherCollision(GridElement element)
	{
		return false;
	}

	public void ResetElement()
	{
	}

	public void BacktrackElement(GridElement element)
	{
	}

	public void EnterElement(GridElement element)
	{
	}

	public void ExitElement(GridElement element, GridElement lastElement)
	{
	}

	public GridElement GetTileInput(GridElement element)
	{
		return TileInputs[0];
	}

	public GridElement GetTileOutput(GridElement element)
	{
		return null;
	}

	public void SetInput(GridElement element)
	{
	}

	public void ClearOutput(GridElement element)
	{
	}

	/// <summary>
	/// Always -1, the value Init stored.
	/// </summary>
	public int GetCurrentLineID()
	{
		return LineIds[0];
	}
}
