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

		System.Func<int[], int[]>[] moves = { m => m, Matrix.Rotate90, Matrix.Rotate180, Matrix.Rotate270, Matrix.FlipHorizontally, Matrix.FlipVertically };
		int[] moved = moves[Random.Range(0, moves.Length)](Matrix.BlankMatrix(size));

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
