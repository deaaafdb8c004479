using System;

/// <summary>
/// Names one level: map, quest and level index. A quest of -1 is a roadblock level of the map,
/// isFreeplay marks a quickplay level (map and quest then name the pack), and challenger holds the
/// id of the friend who sent a challenge, empty otherwise. Copied by value.
/// </summary>
public struct LevelData : IComparable<LevelData>
{
	public int map;
	public int quest;
	public int level;
	public string challenger;
	public bool isFreeplay;

	public LevelData(int map, int quest, int level) : this(map, quest, level, string.Empty)
	{
	}

	public LevelData(int map, int quest, int level, string challenger)
	{
		this.map = map;
		this.quest = quest;
		this.level = level;
		this.challenger = challenger;
		isFreeplay = false;
	}

	public LevelData(int map, int quest, int level, bool isFreeplay) : this(map, quest, level)
	{
		this.isFreeplay = isFreeplay;
	}

	public bool Roadblock
	{
		get { return !isFreeplay && quest < 0; }
	}

	public bool IsChallenge
	{
		get { return !string.IsNullOrEmpty(challenger); }
	}

	// Quest number counted across all maps.
	public int Global
	{
		get { return MapConstants.GlobalQuestNumber(map, quest); }
	}

	// Orders by map, then quest, then level.
	public int CompareTo(LevelData other)
	{
		if (map != other.map)
			return map.CompareTo(other.map);
		if (quest != other.quest)
			return quest.CompareTo(other.quest);
		return level.CompareTo(other.level);
	}

	public override string ToString()
	{
		return string.Format("{0}_{1}_{2}", map, quest, level);
	}
}
