using System.Collections.Generic;

/// <summary>
/// How the downloaded levels divide up: breakdown[map][quest] is the number of levels in that
/// quest, tutorials lists the tutorial levels and gridSizes the grid width of each level.
/// </summary>
public class Breakdown
{
	public int[][] breakdown;
	public List<LevelData> tutorials;
	public Dictionary<LevelData, int> gridSizes;
}
