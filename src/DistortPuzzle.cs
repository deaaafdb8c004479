using System.Collections.Generic;
using MatrixManipulation;
using UnityEngine;

/// <summary>
/// Gives a level a fresh look each time it is played: a square grid is turned a quarter, half or
/// three quarters, flipped, or left as it is, at random, with every line and food position moved
/// along.
/// </summary>
public static class DistortPuzzle
{
	public static void Distort(ref PuzzleData puzzle)
	{
		int size = puzzle.gridSize.x;
		if (size != puzzle.gridSize.y)
			return;

		int[] moved;
		int[] blank = Matrix.BlankMatrix(size);
		switch (Random.Range(0, 6))
		{
			case 1:
				moved = Matrix.Rotate90(blank);
				break;
			case 2:
				moved = Matrix.Rotate180(blank);
				break;
			case 3:
				moved = Matrix.Rotate270(blank);
				break;
			case 4:
				moved = Matrix.FlipHorizontally(blank);
				break;
			case 5:
				moved = Matrix.FlipVertically(blank);
				break;
			default:
				moved = blank;
				break;
		}

		// Each cell of the transformed matrix names the cell it came from; this turns that round.
		int[] target = new int[moved.Length];
		for (int i = 0; i < moved.Length; i++)
			target[moved[i]] = i;

		PuzzleData distorted = new PuzzleData
		{
			gridSize = puzzle.gridSize,
			spriteIds = puzzle.spriteIds,
			moves = puzzle.moves,
			isTutorial = puzzle.isTutorial,
			lineData = new List<List<IntVector2>>(),
			collectionItems = puzzle.collectionItems == null ? null : new List<PuzzleData.CollectionItem>()
		};

		for (int i = 0; i < puzzle.lineData.Count; i++)
		{
			List<IntVector2> line = new List<IntVector2>();
			for (int j = 0; j < puzzle.lineData[i].Count; j++)
				line.Add(Move(puzzle.lineData[i][j], target, size));
			distorted.lineData.Add(line);
		}

		if (puzzle.collectionItems != null)
		{
			for (int i = 0; i < puzzle.collectionItems.Count; i++)
			{
				distorted.collectionItems.Add(new PuzzleData.CollectionItem
				{
					id = puzzle.collectionItems[i].id,
					position = Move(puzzle.collectionItems[i].position, target, size)
				});
			}
		}

		puzzle = distorted;
	}

	private static IntVector2 Move(IntVector2 position, int[] target, int size)
	{
		int index = target[position.x + position.y * size];
		return new IntVector2(index % size, index / size);
	}
}
