using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// This class provides a single static function that returns a valid hint to the requesting method
/// </summary>
public static class HintVendor
{
	#region Variables

	static PuzzleData puzzlePlan;
	static GridElement[] grid;

	#endregion

	#region Methods

	/// <summary>
	/// Must run before ShowHint or GetTutorialLine; both read the grid and plan stored here.
	/// </summary>
	public static void LinkVendorToPuzzle(PuzzleData plan, GridElement[] elements)
	{
		puzzlePlan = plan;
		grid = elements;
	}

	public static void ShowHint()
	{
		List<IntVector2> path = SelectHintPath();
		List<GridElement> hintPath = new List<GridElement>();

		for (int i = 0; i < path.Count; i++)
		{
			// Each line coordinate is mapped to its grid element so the drawn hint uses live
			// tiles.
			hintPath.Add(grid[TranslateIndex(path[i], puzzlePlan.gridSize.x)]);
		}

		// Eligibility is checked only after the path is built, since it depends on the hint
		// length.
		if (!Puzzle.Instance.CheckHintEligibility(hintPath.Count))
			return;

		// The time penalty and the achievement progress happen only once the hint has passed the
		// eligibility check.
		Puzzle.Instance.EnforceTimePenalty();

		GridInput.Instance.DrawHintPath(hintPath);

		AchievementTriggers.ProgressHintsUsed();
	}

    /// <summary>
    /// Same as ShowHint but doesn't instantly draw the line, instead used for storing in the Puzzle.cs buildPlan
    /// </summary>
	public static List<GridElement> GetTutorialLine()
    {
        List<IntVector2> path = SelectHintPath();
        List<GridElement> hintPath = new List<GridElement>();

        for (int i = 0; i < path.Count; i++)
        {
            hintPath.Add(grid[TranslateIndex(path[i], puzzlePlan.gridSize.x)]);
        }

        return hintPath;
    }

	// gets the longest incomplete line
	static List<IntVector2> SelectHintPath()
	{
		List<List<IntVector2>> validPaths = FindValidHintPaths();

		return FindLongestPath(validPaths);
	}

	// finds all full ID lines that are incomplete
	static List<List<IntVector2>> FindValidHintPaths()
	{
		List<List<IntVector2>> validIncompletePaths = new List<List<IntVector2>>();

		for (int i = 0; i < puzzlePlan.lineData.Count; i++)
		{
			// no need to zero-index check... lines should not be empty
			int correctTiles = 0;

			for (int j = 0; j < puzzlePlan.lineData[i].Count; j++)
			{
				// A line counts as done only while its tiles are correct from the first one on;
				// the first wrong tile stops the count.
				int index = TranslateIndex(puzzlePlan.lineData[i][j], puzzlePlan.gridSize.x);

				if (TileCorrectlyFilled(index, i))
                {
					correctTiles++;
                }
				else
                {
					break;
                }
			}

			// Lines whose tiles are all correct are skipped, so only unfinished lines are offered
			// as hints.
			if (correctTiles < puzzlePlan.lineData[i].Count)
            {
				validIncompletePaths.Add(puzzlePlan.lineData[i]);
            }
		}

		return validIncompletePaths;
	}

	static bool TileCorrectlyFilled(int linePoint, int lineId)
    {
		// End tiles hold no line id of their own, so they count as filled when any connected input
		// tile carries this line.
		if (grid[linePoint].node.GetType() == typeof(GridEndElement) || grid[linePoint].node.GetType() == typeof(GridMultiEndElement))
        {
			bool valid = false;
			for (int i = 0; i < grid[linePoint].node.TileInputs.Count; i++)
            {
				if (grid[linePoint].node.TileInputs[i] != null)
					valid = valid || grid[linePoint].node.TileInputs[i].node.LineIds.Contains(lineId);
            }

			return valid;
		}
		else
        {
			return grid[linePoint].node.LineIds.Contains(lineId);
        }
	}

	// returns the shortest possible list of required hint tiles
	static List<IntVector2> FindShortestPath(List<List<IntVector2>> paths)
	{
		List<IntVector2> shortestPath = paths[0];

		for (int i = 1; i < paths.Count; i++)
		{
			if (paths[i].Count < shortestPath.Count)
            {
				shortestPath = paths[i];
            }
		}

		return shortestPath;
	}

	static List<IntVector2> FindLongestPath(List<List<IntVector2>> paths)
    {
		// Throws when every line is complete, so callers must only ask for a hint on an unfinished
		// puzzle.
		if(paths.Count == 0)
        {
			throw new System.Exception("Hint Not Found Exception - No valid Hint paths found");
        }

		List<IntVector2> longestPath = paths[0];

		for (int i = 1; i < paths.Count; i++)
		{
			// A strict greater-than keeps the earliest line among equals, e.g. lengths 4, 6, 6
			// pick the first 6.
			if (paths[i].Count > longestPath.Count)
			{
				longestPath = paths[i];
			}
		}

		return longestPath;
	}

	static int TranslateIndex(IntVector2 coord, int gridWidth)
	{
		// Row-major with gridSize.x as the row width, e.g. (2,3) on a 5-wide grid gives 3*5+2 =
		// 17.
		return (coord.y * gridWidth) + coord.x;
	}

	#endregion
}
