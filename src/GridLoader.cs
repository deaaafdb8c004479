/*
 * Turns a named level asset into a live grid. Each Load method builds an asset name, fetches the
 * asset through the asset library, deserialises it to PuzzleData and hands it to LoadLevel.
 * LoadLevel creates the grid array first, because every helper indexes that shared field. It then
 * places start, collection and end elements for each line before marking shared ends, bridges and
 * empty cells, and it feeds counts, time limit and highest sprite into Puzzle.
 */
using System.Collections.Generic;
using UnityEngine;
using UserInterface.System;

public class GridLoader : MonoBehaviour
{
	private GridElement[] grid;

	public Grid gridCreator;

	public static int levelLoaded = 0;

	public bool LoadFromIndex(int map, int quest, int index)
	{
		// Flattens the indices: map 1, quest 2, index 3 gives 25 + 10 + 3 = 38. The result is
		// distinct for each triple only while quest and index stay below 5. It is set before the
		// asset lookup, so it changes even when loading fails.
		levelLoaded = (map * 25) + (quest * 5) + index;
		var levelName = string.Format("level_{0}_{1}_{2}", map, quest, index);
		TextAsset levelFile = Load(levelName);
		if (levelFile == null)
			return false;

		var puzzle = Deserialise(levelFile.bytes);
		LoadLevel(puzzle);
		return true;
	}
	
	public bool LoadRoadblock(int map, int index)
	{
		// Roadblock names use an R segment in place of the quest and leave levelLoaded untouched.
		var levelName = string.Format("level_{0}_R_{1}", map, index);
		TextAsset levelFile = Load(levelName);
		if (levelFile == null)
			return false;

		var puzzle = Deserialise(levelFile.bytes);
		// Any value other than -1 is replaced in LoadLevel by a count-based limit, so only its
		// being set matters.
		LoadLevel(puzzle, 20);
		return true;
	}

	public bool LoadQuickplay(LevelData data)
	{
		int mapIndex = QuickplayMediator.TranslatePackIndex(data.map, data.quest);
		var levelName = string.Format("level_F_{0}_{1}", mapIndex, data.level);
		TextAsset levelFile = Load(levelName);
		if (levelFile == null)
		{
			return false;
		}

		var puzzle = Deserialise(levelFile.bytes);
		// Free play skips the distortion step in LoadLevel.
		LoadLevel(puzzle, -1, true);
		return true;
	}

	public bool LoadManual(TextAsset asset)
	{
	    if (asset == null)
	        return false;

		var puzzle = Deserialise(asset.bytes);
		LoadLevel(puzzle);
		return true;
	}

	public bool LoadResource(string resource)
	{
	    TextAsset asset = Load(resource);
	    if (asset == null)
	        return false;

		var puzzle = Deserialise(asset.bytes);
		LoadLevel(puzzle);
		return true;
	}

	TextAsset Load(string name)
	{
		return ParseModule.AssetLibrary.Load<TextAsset>(name);
	}

	public PuzzleData Deserialise(byte[] levelBytes)
	{
		// A null array logs an error and yields null instead of reaching the deserialiser.
		if(levelBytes == null)
		{
			Debug.LogError("Puzzle not found");
			return null;
		}
		PuzzleData puzzle = FileIO.Deserialize<PuzzleData>(levelBytes, true);
		Debug.Log("Puzzle: " + puzzle);
		return puzzle;
    }

	/// <summary>
	/// A timeLimit of -1 means no limit; any other value only signals that one should be derived
	/// from the line count.
	/// </summary>
	public void LoadLevel(PuzzleData puzzle, int timeLimit = -1, bool isFreePlay = false)
	{
		if(isFreePlay == false)
		{
			DistortPuzzle.Distort(ref puzzle);
		}

		int gridCount = puzzle.gridSize.x * puzzle.gridSize.y;

		GridSprites.Instance.InitialiseSprites(puzzle.spriteIds);
		AudioPool.Instance.CreateEffectList(puzzle.spriteIds);

		grid = gridCreator.Init(puzzle.gridSize);

		// Ties keep the first line, and with no positive id both values stay 0. For example, ids
		// [3, 7, 7, 2] give highest 7 at index 1.
		int highest = 0;
		int highestIndex = 0;
		//Find out the highest sprite ID - idea being this is the biggest animal
		for (int k = 0; k < puzzle.spriteIds.Count; k++)
		{
			if (puzzle.spriteIds[k] > highest)
			{
				highest = puzzle.spriteIds[k];
				highestIndex = k;
			}
		}

		Puzzle.Instance.HighestSpriteLineId = highestIndex;
		Puzzle.Instance.HighestSpriteId = highest;

		// Several lines get 7 per line and a single line gets 10, so 4 lines give 28 and 1 line
		// gives 10. With no lines the passed value, such as 20, stays.
		if (timeLimit != -1)
		{
			if (puzzle.lineData.Count > 1)
			{
				timeLimit = (puzzle.lineData.Count * 7);
			}
			else if (puzzle.lineData.Count == 1)
			{
				timeLimit = (puzzle.lineData.Count * 10);
			}
		}

		// Any non-empty tag, including hint_pop, counts as a tutorial for InitPuzzle, while only
		// other tags start the sequencer further down.
		bool tutorial = !string.IsNullOrEmpty(puzzle.isTutorial);

		Puzzle.Instance.InitPuzzle(puzzle, puzzle.lineData.Count, puzzle.moves, gridCount,  tutorial, timeLimit, isFreePlay);

		// Each line's first coordinate is its start and its last is its end; spriteIds is read by
		// line index, so it needs at least as many entries as lineData.
		for (int i = 0; i < puzzle.lineData.Count; i++)
		{
			int currentSprite = puzzle.spriteIds[i];
			List<GridElement> cPoints = new List<GridElement>();

 			GridNodeInitialiser.Instance.AddPoint(
				i, 
				grid[TranslateIndex(puzzle.lineData[i][0], puzzle.gridSize.x)], 
				new GridStartElement(), 
				currentSprite);
	
            if (puzzle.collectionItems != null)
            {
				for (int j = 0; j < puzzle.collectionItems.Count; j++)
				{
					// A collection item belongs to the line whose index equals its id; its cell
					// comes from Grid.Get and is also passed to that line's end element.
					if (puzzle.collectionItems[j].id == i)
					{
						GridNodeInitialiser.Instance.AddCollectionPoint(
							i,
							Grid.Get(puzzle.collectionItems[j].position),
							new GridCollectionElement(),
							puzzle.spriteIds[i]);
						cPoints.Add(Grid.Get(puzzle.collectionItems[j].position));
					}
				}
			}

			GridNodeInitialiser.Instance.AddEndElement(
				i, 
				grid[TranslateIndex(puzzle.lineData[i][puzzle.lineData[i].Count - 1], puzzle.gridSize.x)], 
				new GridEndElement(), 
				cPoints, 
				currentSprite);
			AddToEndPointList(i, grid[TranslateIndex(puzzle.lineData[i][puzzle.lineData[i].Count - 1], puzzle.gridSize.x)]);
		}
		SetMultiEndPoints(puzzle);
		SetBridgeElements(puzzle);
		SetEmptyPoints(puzzle);
		
		HintVendor.LinkVendorToPuzzle(puzzle, grid);
		
		if (Pickups.Instance)
		{
			Pickups.Instance.SetPickupPosition();
		}

		BackgroundBuilder.Instance.BuildBackgroundGrid(grid);
		GameState gs = StateMachine.State as GameState;
		if (!string.IsNullOrEmpty(puzzle.isTutorial) && puzzle.isTutorial != "hint_pop")
		{
			TutorialSequencer.IsActive = true;
			TutorialSequencer.NewPointer();
			TutorialSequencer.Interpret(puzzle.isTutorial);
			if (gs != null)
				gs.HideHintButton(true);
		}

		// Roadblock levels centre the camera and the BG_Loader object in x and y, keep their
		// depth, and enlarge the background by 1.3.
		if (gs != null && gs.IsRoadblock())
		{
			Puzzle.Instance.GetStartPoints();

			Camera.main.transform.localPosition = new Vector3(0, 0, Camera.main.transform.localPosition.z);
			
			var bgLoader = GameObject.Find("BG_Loader");
			
			bgLoader.transform.localPosition = new Vector3(0, 0, bgLoader.transform.localPosition.z);
			bgLoader.transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
		}
	}

	void SetCollectionPoints(PuzzleData puzzle)
	{
	}

	void SetEmptyPoints(PuzzleData puzzle)
	{
		// Cells touched by any line are marked 1 and the rest get blank points, so a 3x3 grid
		// whose lines cover 7 cells gets 2 blanks.
		int[] occupiedCheck = new int[puzzle.gridSize.x * puzzle.gridSize.y];

		for (int i = 0; i < puzzle.lineData.Count; i++)
		{
			for (int j = 0; j < puzzle.lineData[i].Count; j++)
			{
				occupiedCheck[TranslateIndex(puzzle.lineData[i][j], puzzle.gridSize.x)] = 1;
			}
		}

		for(int i = 0; i < occupiedCheck.Length; i ++)
		{
			if (occupiedCheck[i] == 0)
			{
				GridNodeInitialiser.Instance.AddBlankPoint(grid[i]);
			}
		}
	}

	void SetMultiEndPoints(PuzzleData puzzle)
	{
		Dictionary<IntVector2, int> multiEndCheck = new Dictionary<IntVector2, int>();

		for (int i = 0; i < puzzle.lineData.Count; i++)
		{
			IntVector2 endPosition = puzzle.lineData[i][puzzle.lineData[i].Count - 1];

			if (!multiEndCheck.ContainsKey(endPosition))
			{
				multiEndCheck.Add(endPosition, i);
			}
			else
			{
				GridNodeInitialiser.Instance.AddMultiEndPoint(
					grid[TranslateIndex(endPosition, puzzle.gridSize.x)], 
					multiEndCheck[endPosition], 
					i,
					puzzle.spriteIds[i]);
				AddToEndPointList(i, grid[TranslateIndex(endPosition, puzzle.gridSize.x)]);
				AddToEndPointList(multiEndCheck[endPosition], grid[TranslateIndex(endPosition, puzzle.gridSize.x)]);
			}
		}
	}

	void SetBridgeElements(PuzzleData puzzle)
	{
		Dictionary<IntVector2, int> bridgeCheck = new Dictionary<IntVector2, int>();

		int bridgeCount = 0;

		for (int i = 0; i < puzzle.lineData.Count; i++)
		{
			for (int j = 0; j < puzzle.lineData[i].Count; j++)
			{
				// Only interior cells count, so starts and ends never become bridges; each repeat
				// visit adds one, so a cell crossed three times counts 2.
				if (j > 0 && j < puzzle.lineData[i].Count - 1)
				{
					if (!bridgeCheck.ContainsKey(puzzle.lineData[i][j]))
					{
						bridgeCheck.Add(puzzle.lineData[i][j], 1);
					}
					else
					{
						bridgeCount++;
						GridNodeInitialiser.Instance.AddBridgePoint(grid[TranslateIndex(puzzle.lineData[i][j], puzzle.gridSize.x)]);
					}
				}
			}
		}

		Puzzle.Instance.Bridges = bridgeCount;
	}

	int TranslateIndex(IntVector2 coord, int gridWidth)
	{
		// Row-major with the row length taken from the grid width, as the grid lays out its tiles.
		// (2,3) in a 5-wide grid gives 17.
		return (coord.y * gridWidth) + coord.x;
	}

	void AddToEndPointList(int id, GridElement element)
	{
		Puzzle.EndPoint endPoint = new Puzzle.EndPoint
		{
			id = id,
			element = element
		};
		Puzzle.Instance.endPointsList.Add(endPoint);
	}
}
