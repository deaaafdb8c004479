/*
 * Represents an end cell shared by two lines and tracks each line with its own input slot, line id
 * and completion flag. EnterElement fills the slot of the arriving line, tells Puzzle a path
 * completed and records the last entry. LeftTileLogic compares against that entry to detect
 * backing out, and BacktrackElement empties the leaving line's slot. CheckContinuePolling gates
 * moves into the cell, and UpdateGraphic picks an end sprite from the directions of the inputs.
 * Init needs SpriteId and homePoint set first, and entries register only once LineIds hold real
 * ids in place of the -1 placeholders.
 */
using System.Collections.Generic;
using ParseModule;
using UnityEngine;

public class GridMultiEndElement : IGridElement
{
	public SpriteRenderer Sprite { get; set; }

	public Transform SpritePos { get; set; }

	public IntVector2 GridPosition { get; set; }

	public List<GridElement> TileInputs { get; set; }

	public List<GridElement> TileOutputs { get; set; }

	public string BackgroundIdentifier { get; set; }

	public int SpriteId { get; set; }

	public List<int> LineIds { get; set; }

	public enum TilePosition
	{
		Above,
		Below,
		Right,
		Left
	}

	public SpriteRenderer homePoint { get; set; }

	public void Init()
	{
		TileInputs = new List<GridElement>();
		TileInputs.Add(null);
		TileInputs.Add(null);
		TileOutputs = new List<GridElement>();
		TileOutputs.Add(null);
		LineIds = new List<int>();
		LineIds.Add(-1);
		LineIds.Add(-1);

		// The home sprite is looked up by the animal name for SpriteId plus a _Home suffix.
		homePoint.sprite = AssetLibrary.Load<Sprite>(PathMediator.ReturnAnimalByID(SpriteId).name + "_Home");

		BackgroundIdentifier = "Normal";
	}

	public bool LeftTileLogic(GridElement element)
	{
		// Leaving toward the element that last entered, on the same line, counts as backing out:
		// the line id goes to GridInput for backtracking and false is returned. Any other move
		// clears collectablePossible and returns true.
		if (element.node.GetCurrentLineID() == _lastEnteredId && element == _lastEnteredElement)
		{
			GridInput.Instance.backTrackId = _lastEnteredId;
			GridInput.Instance.collectablePossible = true;
			return false;
		}
		GridInput.Instance.collectablePossible = false;
		return true;
	}

	private bool _completed1;

	private bool _completed2;

	private bool spriteInitialised;

	public bool VerifyPointCompletion()
	{
		return true;
	}

	public bool AllowAlphaFade()
	{
		return false;
	}

	public bool CheckSourcePointReset(GridElement element)
	{
		return true;
	}

	public bool CheckValidInput(GridElement element)
	{
		return true;
	}

	public bool ContinueMoveCompletion()
	{
		return true;
	}

	public bool CheckContinuePolling(GridElement element)
	{
		// Returns true once both lines are finished or both slots are full. It also returns true
		// when the arriving line is neither of this cell's or comes from a cell that is not a
		// direct neighbour; only a matching line arriving from next door gets false.
		if (_completed1 && _completed2)
		{
			return true;
		}

		// One element cannot fill both slots, so a duplicate in the second slot is dropped; with
		// both slots empty nothing changes.
		if (TileInputs[1] == TileInputs[0])
		{
			TileInputs[1] = null;
		}

		if (TileInputs[0] != null && TileInputs[1] != null)
		{
			return true;
		}

		if ((element.node.GetCurrentLineID() != LineIds[0] && element.node.GetCurrentLineID() != LineIds[1]) || !ProceedQueueCompletion(GridPosition, element.node.GridPosition))
		{
			return true;
		}

		return false;
	}

	private bool ProceedQueueCompletion(IntVector2 currentPos, IntVector2 previousPos)
	{
		// True only for a one-step orthogonal neighbour: from (3,3), the cells (3,4) and (2,3)
		// qualify, while (4,4) and (3,3) itself do not.
		return (currentPos.x - 1 == previousPos.x && currentPos.y == previousPos.y) || (currentPos.x + 1 == previousPos.x && currentPos.y == previousPos.y) || (currentPos.y - 1 == previousPos.y && currentPos.x == previousPos.x) || (currentPos.y + 1 == previousPos.y && currentPos.x == previousPos.x);
	}

	public bool CheckSelfCollision(GridElement element)
	{
		return false;
	}

	public bool CheckOtherCollision(GridElement element)
	{
		return false;
	}

	public void ResetElement()
	{
		UpdateGraphic();
	}

	public void BacktrackElement(GridElement element)
	{
		// Both checks run, so if both ids name the same line, both slots clear and two
		// disconnections are reported.
		if (element.node.GetCurrentLineID() == LineIds[0])
		{
			TileInputs[0] = null;
			_completed1 = false;
			Puzzle.Instance.PointDisconnected(element.node.GetCurrentLineID());
		}

		if (element.node.GetCurrentLineID() == LineIds[1])
		{
			TileInputs[1] = null;
			_completed2 = false;
			Puzzle.Instance.PointDisconnected(element.node.GetCurrentLineID());
		}

		UpdateGraphic();
	}

	public bool CheckBacktrackContinuation()
	{
		return true;
	}

	/// <summary>
	/// The cell has no line of its own, so it reports whichever id GridInput is backtracking: ids
	/// [0, 2] with backTrackId 2 give 2, and an unrelated id gives -1.
	/// </summary>
	public int GetCurrentLineID()
	{
		if (GridInput.Instance.backTrackId == LineIds[0])
		{
			return LineIds[0];
		}

		if (GridInput.Instance.backTrackId == LineIds[1])
		{
			return LineIds[1];
		}

		return -1;
	}

	private int _lastEnteredId;

	private GridElement _lastEnteredElement;

	public void EnterElement(GridElement element)
	{
		// Only the first slot's completion also triggers CheckTurns; each slot fills once until a
		// backtrack clears its flag.
		if (!_completed1 && element.node.GetCurrentLineID() == LineIds[0])
		{
			TileInputs[0] = element;
			_completed1 = true;
			_lastEnteredElement = element;
			GridInput.Instance.ClearQue();
			Puzzle.Instance.CompletePath();
			Puzzle.Instance.CheckTurns();
			_lastEnteredId = element.node.GetCurrentLineID();
		}

		if (!_completed2 && element.node.GetCurrentLineID() == LineIds[1])
		{
			TileInputs[1] = element;
			_lastEnteredId = element.node.GetCurrentLineID();
			_lastEnteredElement = element;
			_completed2 = true;
			GridInput.Instance.ClearQue();
			Puzzle.Instance.CompletePath();
		}

		// The redraw and the animal movement run on every entry, even one that filled no slot.
		UpdateGraphic();
		GridInput.Instance.CompleteEndPointAnimalMovement(Grid.Get(GridPosition));
	}

	public void ExitElement(GridElement element, GridElement lastElement)
	{
	}

	public void UpdateGraphic()
	{
		// The first call only shows the plain end sprite and parents the home marker to the
		// sprite, whatever the inputs hold.
		if (!spriteInitialised)
		{
			Sprite.sprite = GridSprites.Instance.GetSprite(SpriteId, SpriteDefinitions.SpriteTypes.End);
			spriteInitialised = true;

			homePoint.gameObject.transform.parent = Sprite.transform;
			return;
		}

		if (TileInputs[0] == null && TileInputs[1] == null)
		{
			Sprite.sprite = GridSprites.Instance.GetSprite(SpriteId, SpriteDefinitions.SpriteTypes.End);
			return;
		}

		Sprite sprite = new Sprite();

		// Each pair of sides matches in either order, so inputs from Left and Right, in either
		// slot, give EndRightLeft.
		if (TileInputs[0] != null && TileInputs[1] != null)
		{
			IntVector2 gridPosition = TileInputs[0].node.GridPosition;
			IntVector2 gridPosition2 = TileInputs[1].node.GridPosition;
			TilePosition tilePosition = GetTilePosition(GridPosition, gridPosition);
			TilePosition tilePosition2 = GetTilePosition(GridPosition, gridPosition2);
			if ((tilePosition == TilePosition.Right && tilePosition2 == TilePosition.Left) || (tilePosition == TilePosition.Left && tilePosition2 == TilePosition.Right))
			{
				sprite = GridSprites.Instance.GetSprite(SpriteId, SpriteDefinitions.SpriteTypes.EndRightLeft);
			}
			else if ((tilePosition == TilePosition.Above && tilePosition2 == TilePosition.Below) || (tilePosition == TilePosition.Below && tilePosition2 == TilePosition.Above))
			{
				sprite = GridSprites.Instance.GetSprite(SpriteId, SpriteDefinitions.SpriteTypes.EndUpDown);
			}
			else if ((tilePosition == TilePosition.Above && tilePosition2 == TilePosition.Right) || (tilePosition2 == TilePosition.Above && tilePosition == TilePosition.Right))
			{
				sprite = GridSprites.Instance.GetSprite(SpriteId, SpriteDefinitions.SpriteTypes.EndUpRight);
			}
			else if ((tilePosition == TilePosition.Above && tilePosition2 == TilePosition.Left) || (tilePosition2 == TilePosition.Above && tilePosition == TilePosition.Left))
			{
				sprite = GridSprites.Instance.GetSprite(SpriteId, SpriteDefinitions.SpriteTypes.EndUpLeft);
			}
			else if ((tilePosition == TilePosition.Below && tilePosition2 == TilePosition.Right) || (tilePosition2 == TilePosition.Below && tilePosition == TilePosition.Right))
			{
				sprite = GridSprites.Instance.GetSprite(SpriteId, SpriteDefinitions.SpriteTypes.EndDownRight);
			}
			else if ((tilePosition == TilePosition.Below && tilePosition2 == TilePosition.Left) || (tilePosition2 == TilePosition.Below && tilePosition == TilePosition.Left))
			{
				sprite = GridSprites.Instance.GetSprite(SpriteId, SpriteDefinitions.SpriteTypes.EndDownLeft);
			}
		}
		else
		{
			IntVector2 inputGridPosition;
			if (TileInputs[0] != null)
			{
				inputGridPosition = TileInputs[0].node.GridPosition;
			}
			else
			{
				inputGridPosition = TileInputs[1].node.GridPosition;
			}
			
			var inputPosition = GetTilePosition(GridPosition, inputGridPosition);
			if (inputPosition == TilePosition.Right)
			{
				sprite = GridSprites.Instance.GetSprite(SpriteId, SpriteDefinitions.SpriteTypes.EndRight);
			}
			else if (inputPosition == TilePosition.Below)
			{
				sprite = GridSprites.Instance.GetSprite(SpriteId, SpriteDefinitions.SpriteTypes.EndDown);
			}
			else if (inputPosition == TilePosition.Above)
			{
				sprite = GridSprites.Instance.GetSprite(SpriteId, SpriteDefinitions.SpriteTypes.EndUp);
			}
			else if (inputPosition == TilePosition.Left)
			{
				sprite = GridSprites.Instance.GetSprite(SpriteId, SpriteDefinitions.SpriteTypes.EndLeft);
			}
		}

		// The chosen sprite goes to the tile effect rather than being assigned to the renderer
		// directly.
		GridEffects.Instance.SpawnTileEffect(sprite, SpritePos, Sprite);
	}

	public void UpdateProgressGraphic()
	{
	}

	public GridElement GetTileInput(GridElement element)
	{
		// Returns the first slot whatever element is passed.
		return TileInputs[0];
	}

	public GridElement GetTileOutput(GridElement element)
	{
		return TileOutputs[0];
	}

	public void SetInput(GridElement element)
	{
	}

	public void ClearInputOutput(GridElement element)
	{
		// Needs the first slot filled, as it clears the output of that input's node.
		TileInputs[0].node.ClearOutput(null);
	}

	public void ClearInput()
	{
	}

	public void ClearOutput(GridElement element)
	{
	}

	/// <summary>
	/// Names the side of currentTile on which comparisonTile lies: smaller y is Above, larger y is
	/// Below, larger x is Right and smaller x is Left. (2,2) against (3,2) gives Right, and a
	/// diagonal or identical tile falls through to Above.
	/// </summary>
	public static TilePosition GetTilePosition(IntVector2 currentTile, IntVector2 comparisonTile)
	{
		TilePosition result = TilePosition.Above;
		if (currentTile.x == comparisonTile.x && currentTile.y > comparisonTile.y)
		{
			result = TilePosition.Above;
		}
		else if (currentTile.x == comparisonTile.x && currentTile.y < comparisonTile.y)
		{
			result = TilePosition.Below;
		}
		else if (currentTile.y == comparisonTile.y && currentTile.x < comparisonTile.x)
		{
			result = TilePosition.Right;
		}
		else if (currentTile.y == comparisonTile.y && currentTile.x > comparisonTile.x)
		{
			result = TilePosition.Left;
		}
		return result;
	}

	private Texture2D CombineTexture(Texture2D s1, Texture2D s2)
	{
		// Builds a texture the size of s1 whose left half comes from s1 and whose right half comes
		// from s2; at width 64, columns 0 to 31 use s1.
		Texture2D texture2D = new Texture2D(s1.width, s1.height);
		for (int i = 0; i < s1.width; i++)
		{
			for (int j = 0; j < s1.height; j++)
			{
				Color pixel = ((i < s1.width / 2f) ? s1.GetPixel(i, j) : s2.GetPixel(i, j));
				texture2D.SetPixel(i, j, pixel);
			}
		}
		texture2D.Apply();
		return texture2D;
	}
}
