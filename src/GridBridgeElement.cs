using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A bridge where two lines may cross: slot 0 carries a line across from side to side, slot 1 from
/// top to bottom. A line on the bridge goes straight over it and cannot turn.
/// </summary>
public class GridBridgeElement : IGridElement
{
	public SpriteRenderer Sprite { get; set; }

	public Transform SpritePos { get; set; }

	public IntVector2 GridPosition { get; set; }

	public List<GridElement> TileInputs { get; set; }

	public List<GridElement> TileOutputs { get; set; }

	public string BackgroundIdentifier { get; set; }

	public int SpriteId { get; set; }

	public List<int> LineIds { get; set; }

	public void Init()
	{
		TileInputs = new List<GridElement>();
		TileInputs.Add(null);
		TileInputs.Add(null);
		TileOutputs = new List<GridElement>();
		TileOutputs.Add(null);
		TileOutputs.Add(null);
		LineIds = new List<int>();
		LineIds.Add(-1);
		LineIds.Add(-1);
		BackgroundIdentifier = "Normal";
		Sprite.sprite = GridSprites.Instance.GetGlobalSprite(1);
	}

	// The slot a neighbouring tile uses; for no tile or the bridge itself, the slot of the line
	// being drawn.
	private int Slot(GridElement element)
	{
		if (element == null || element.node == this)
			return LineIds[1] == GridInput.Instance.activeLineId ? 1 : 0;
		return element.node.GridPosition.y == GridPosition.y ? 0 : 1;
	}

	// The line being drawn may only leave along the side it came in on.
	public bool LeftTileLogic(GridElement element)
	{
		int slot = Slot(element);
		return TileInputs[slot] == null || LineIds[slot] != GridInput.Instance.activeLineId;
	}

	public bool CheckSourcePointReset(GridElement element)
	{
		return true;
	}

	public bool VerifyPointCompletion()
	{
		return true;
	}

	public bool CheckValidInput(GridElement element)
	{
		return TileInputs[Slot(element)] == null;
	}

	// A line may not come onto the bridge along a side that already carries a line.
	public bool CheckContinuePolling(GridElement element)
	{
		return TileInputs[Slot(element)] != null;
	}

	public bool CheckOtherCollision(GridElement element)
	{
		int slot = Slot(element);
		return TileInputs[slot] != null && LineIds[slot] != element.node.GetCurrentLineID();
	}

	public void ResetElement()
	{
		for (int i = 0; i < 2; i++)
		{
			TileInputs[i] = null;
			TileOutputs[i] = null;
			LineIds[i] = -1;
		}
	}

	public void BacktrackElement(GridElement element)
	{
		int slot = Slot(element);
		TileInputs[slot] = null;
		TileOutputs[slot] = null;
		LineIds[slot] = -1;
	}

	public void EnterElement(GridElement element)
	{
		int slot = Slot(element);
		LineIds[slot] = element.node.GetCurrentLineID();
		TileInputs[slot] = element;
	}

	public void ExitElement(GridElement element, GridElement lastElement)
	{
		TileOutputs[Slot(element)] = element;
		element.node.SetInput(lastElement);
	}

	public GridElement GetTileInput(GridElement element)
	{
		return TileInputs[Slot(element)];
	}

	public GridElement GetTileOutput(GridElement element)
	{
		return TileOutputs[Slot(element)];
	}

	public void SetInput(GridElement element)
	{
		TileInputs[Slot(element)] = element;
	}

	public void ClearOutput(GridElement element)
	{
		TileOutputs[Slot(element)] = null;
	}

	// The line being drawn when it crosses here, otherwise the side-to-side line.
	public int GetCurrentLineID()
	{
		return LineIds[Slot(null)];
	}
}
