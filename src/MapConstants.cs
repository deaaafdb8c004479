/// <summary>
/// Map, quest and level numbering, from the breakdown of the downloaded levels. Until a breakdown
/// is set no map holds any quest.
/// </summary>
public static class MapConstants
{
	private static Breakdown _breakdown;

	public static void SetPuzzleBreakdown(Breakdown breakdown)
	{
		_breakdown = breakdown;
	}

	public static int MapAmount()
	{
		if (_breakdown == null || _breakdown.breakdown == null)
			return 0;
		return _breakdown.breakdown.Length;
	}

	public static int QuestAmount(int map)
	{
		if (map < 0 || map >= MapAmount() || _breakdown.breakdown[map] == null)
			return 0;
		return _breakdown.breakdown[map].Length;
	}

	public static int PuzzleAmount(int map, int quest)
	{
		if (quest < 0 || quest >= QuestAmount(map))
			return 0;
		return _breakdown.breakdown[map][quest];
	}

	// Quests of all earlier maps plus the quest index: map 1 quest 2, after a map of 5 quests, is 7.
	public static int GlobalQuestNumber(int map, int quest)
	{
		int number = quest;
		for (int m = 0; m < map; m++)
			number += QuestAmount(m);
		return number;
	}

	// Levels of all earlier maps and quests plus the level index.
	public static int GlobalPuzzleNumber(int map, int quest, int level)
	{
		int number = level;
		for (int m = 0; m < map; m++)
			for (int q = 0; q < QuestAmount(m); q++)
				number += PuzzleAmount(m, q);
		for (int q = 0; q < quest; q++)
			number += PuzzleAmount(map, q);
		return number;
	}

	public static bool IsQuestTutorial(LevelData data)
	{
		if (_breakdown == null || _breakdown.tutorials == null)
			return false;
		for (int i = 0; i < _breakdown.tutorials.Count; i++)
		{
			if (_breakdown.tutorials[i].map == data.map && _breakdown.tutorials[i].quest == data.quest)
				return true;
		}
		return false;
	}

	// Grid width of the level, 0 when the breakdown does not know it.
	public static int GridSize(LevelData data)
	{
		if (_breakdown == null || _breakdown.gridSizes == null)
			return 0;
		foreach (var entry in _breakdown.gridSizes)
		{
			if (entry.Key.map == data.map && entry.Key.quest == data.quest && entry.Key.level == data.level)
				return entry.Value;
		}
		return 0;
	}
}
