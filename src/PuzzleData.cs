using System.Collections.Generic;

/// <summary>
/// One level as stored in its file: the grid size, the animal sprite id of each line, each line's
/// solution path from start tile to home, the moves allowed, an optional tutorial tag and the food
/// to collect on the way.
/// </summary>
public class PuzzleData
{
	public IntVector2 gridSize;
	public List<int> spriteIds = new List<int>();
	public List<List<IntVector2>> lineData = new List<List<IntVector2>>();
	public int moves;
	public string isTutorial = string.Empty;
	public List<CollectionItem> collectionItems = new List<CollectionItem>();

	// Food on the path of line id, collected by that line on its way home.
	public class CollectionItem
	{
		public int id;
		public IntVector2 position;
	}
}
