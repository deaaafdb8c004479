/*
 * Represents the start cell of one line, holding one input slot, one output slot and one line id.
 * EnterElement adopts the arriving node's line id. ExitElement records where the line leaves and
 * tells Puzzle a start point was added. ResetElement and BacktrackElement clear both slots and
 * remove the line's completed point. The renderer shows the source sprite until an output exists,
 * and then a start sprite facing that output is spawned as a tile effect.
 */
using System.Collections.Generic;
using UnityEngine;

public class GridStartElement : IGridElement
{
	public SpriteRenderer Sprite { get; set; }

	public Transform SpritePos { get; set; }

	public IntVector2 GridPosition { get; set; }

	public List<GridElement> TileInputs { get; set; }

	public List<GridElement> TileOutputs { get; set; }

	public string BackgroundIdentifier { get; set; }

	public List<int> LineIds { get; set; }

	public int SpriteId { get; set; }

	public enum TilePosition
	{
		Above,
		Below,
		Right,
		Left
	}

	public void Init()
	{
		TileInputs = new List<GridElement>();
		TileInputs.Add(null);
		TileOutputs = new List<GridElement>();
		TileOutputs.Add(null);
		LineIds = new List<int>();
		LineIds.Add(-1);
		BackgroundIdentifier = "Normal";
	}

	public bool LeftTileLogic(GridElement element)
	{
		return false;
	}

	public int GetCurrentLineID()
	{
		return LineIds[0];
	}

	/// <summary>
	/// Clears GridInput's delayRestart flag as a side effect before allowing the reset.
	/// </summary>
	public bool CheckSourcePointReset(GridElement element)
	{
		GridInput.Instance.delayRestart = false;
		return true;
	}

	public bool VerifyPointCompletion()
	{
		return true;
	}

	public bool AllowAlphaFade()
	{
		return false;
	}

	/// <summary>
	/// No element is accepted as input.
	/// </summary>
	public bool CheckValidInput(GridElement element)
	{
		return false;
	}

	public bool ContinueMoveCompletion()
	{
		// Movement completion continues only while no output is set.
		if (TileOutputs[0] == null)
		{
			return true;
		}
		return false;
	}

	public bool CheckContinuePolling(GridElement element)
	{
		// Only a move along its own line after the line has already left is refused; otherwise the
		// source sprite is restored if no output remains.
		if (TileOutputs[0] != null && element.node.LineIds[0] == LineIds[0])
		{
			return false;
		}
		if (TileOutputs[0] == null && Sprite.sprite != GridSprites.Instance.GetSprite(SpriteId, SpriteDefinitions.SpriteTypes.Source))
		{
			Sprite.sprite = GridSprites.Instance.GetSprite(SpriteId, SpriteDefinitions.SpriteTypes.Source);
		}
		return true;
	}

	public bool CheckSelfCollision(GridElement element)
	{
		// Compares first line ids only, so an element on this start's own line counts as a self
		// collision.
		if (element.node.LineIds[0] == LineIds[0])
		{
			return true;
		}
		return false;
	}

	public bool CheckOtherCollision(GridElement element)
	{
		return false;
	}

	public void ResetElement()
	{
		Puzzle.Instance.RemoveCompletedPoint(LineIds[0]);
		Sprite.sprite = GridSprites.Instance.GetSprite(SpriteId, SpriteDefinitions.SpriteTypes.Source);
		TileInputs[0] = null;
		TileOutputs[0] = null;
		GridSprites.Instance.GetSprite(SpriteId, SpriteDefinitions.SpriteTypes.Source);
	}

	public void BacktrackElement(GridElement element)
	{
		ResetElement();
	}

	public bool CheckBacktrackContinuation()
	{
		return true;
	}

	public void EnterElement(GridElement element)
	{
		Debug.Log("Entered!");
		// The start adopts the entering node's first line id, replacing the -1 set in Init.
		LineIds[0] = element.node.LineIds[0];
		TileInputs[0] = element;
		UpdateProgressGraphic();
	}

	public void ExitElement(GridElement element, GridElement lastElement)
	{
		// Each exit overwrites the single output slot and reports another start point to Puzzle.
		TileOutputs[0] = element;
		Puzzle.Instance.AddStartPoint();
		UpdateGraphic();
	}

	public void UpdateGraphic()
	{
		// The source sprite is set first so the renderer is right when no output exists. An output
		// one step right, such as (2,2) to (3,2), gives StartRight.
		Sprite.sprite = GridSprites.Instance.GetSprite(SpriteId, SpriteDefinitions.SpriteTypes.Source);
		if (TileOutputs[0] == null)
		{
			return;
		}
		Sprite sprite = new Sprite();
		var tilePosition = GetTilePosition(GridPosition, TileOutputs[0].node.GridPosition);
		if (tilePosition == TilePosition.Right)
		{
			sprite = GridSprites.Instance.GetSprite(SpriteId, SpriteDefinitions.SpriteTypes.StartRight);
		}
		else if (tilePosition == TilePosition.Below)
		{
			sprite = GridSprites.Instance.GetSprite(SpriteId, SpriteDefinitions.SpriteTypes.StartDown);
		}
		else if (tilePosition == TilePosition.Above)
		{
			sprite = GridSprites.Instance.GetSprite(SpriteId, SpriteDefinitions.SpriteTypes.StartUp);
		}
		else if (tilePosition == TilePosition.Left)
		{
			sprite = GridSprites.Instance.GetSprite(SpriteId, SpriteDefinitions.SpriteTypes.StartLeft);
		}

		GridEffects.Instance.SpawnTileEffect(sprite, SpritePos, Sprite);
	}

	public void UpdateProgressGraphic()
	{
		GridSprites.Instance.GetSprite(SpriteId, SpriteDefinitions.SpriteTypes.Source);
	}

	public GridElement GetTileInput(GridElement element)
	{
		return TileInputs[0];
	}

	public GridElement GetTileOutput(GridElement element)
	{
		return TileOutputs[0];
	}

	public void SetInput(GridElement element)
	{
		// Replaces the whole list, so the slot now holds only this element.
		TileInputs = new List<GridElement>();
		TileInputs.Add(element);
	}

	public void ClearInputOutput(GridElement element)
	{
		// Needs the input slot filled, since it clears that input's node output.
		TileInputs[0].node.ClearOutput(null);
	}

	public void ClearInput()
	{
		TileInputs[0] = null;
	}

	public void ClearOutput(GridElement element)
	{
		TileOutputs[0] = null;
	}

	/// <summary>
	/// Uses the same side rule as GridMultiEndElement.GetTilePosition, with Above for diagonal or
	/// identical tiles.
	/// </summary>
	public static TilePosition GetTilePosition(IntVector2 currentTile, IntVector2 comparisonTile)
	{
		TilePosition result = TilePosition.Above;
		if (currentTile.x ==  comparisonTile.x && currentTile.y >  comparisonTile.y)
		{
			result = TilePosition.Above;
		}
		else if (currentTile.x ==  comparisonTile.x && currentTile.y <  comparisonTile.y)
		{
			result = TilePosition.Below;
		}
		else if (currentTile.y ==  comparisonTile.y && currentTile.x <  comparisonTile.x)
		{
			result = TilePosition.Right;
		}
		else if (currentTile.y ==  comparisonTile.y && currentTile.x >  comparisonTile.x)
		{
			result = TilePosition.Left;
		}
		return result;
	}
}
