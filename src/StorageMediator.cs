using System;
using ParseModule;

/// <summary>
/// Answers the map and level screens' questions about the player's saved progress.
/// </summary>
public static class StorageMediator
{
	/// <summary>
	/// Timed levels that make up each map's roadblock.
	/// </summary>
	public const int LevelsPerRoadblock = 5;

	/// <summary>
	/// The furthest level finished: map 0, quest 0, level -1 before any.
	/// </summary>
	public static LevelData Progress
	{
		get { return GameStateController.GameState.Progress; }
	}

	/// <summary>
	/// The furthest quest open to the player. Once the last quest of a map is finished, the quest
	/// equals the map's quest count (its roadblock) until the roadblock is completed, then the next
	/// map opens.
	/// </summary>
	public static LevelData UnlockedProgress
	{
		get
		{
			LevelData progress = Progress;
			if (progress.level < 0)
				return new LevelData(0, 0, 0);
			if (!UserInterface.Win.LevelScores.QuestComplete(progress))
				return new LevelData(progress.map, progress.quest, progress.level);
			if (progress.quest + 1 < MapConstants.QuestAmount(progress.map))
				return new LevelData(progress.map, progress.quest + 1, 0);
			if (GameStateController.GameState.RoadblocksCompleted > progress.map)
				return new LevelData(progress.map + 1, 0, 0);
			return new LevelData(progress.map, MapConstants.QuestAmount(progress.map), 0);
		}
	}

	public static ScoreHolder GetScore(int map, int quest, int level)
	{
		LevelData data = new LevelData(map, quest, level);
		return new ScoreHolder {
			score = GameStateController.RetrieveUserScore(data),
			stars = GameStateController.RetrieveUserStarCount(data)
		};
	}

	public static int GetStars(LevelData level)
	{
		return GameStateController.RetrieveUserStarCount(level);
	}

	/// <summary>
	/// Average stars over the quest's levels, unfinished ones counting 0, rounded down.
	/// </summary>
	public static int GetStarsAvg(int map, int quest)
	{
		return (int)Average(map, quest, level => GetStars(level));
	}

	public static float GetScoresAvg(int map, int quest)
	{
		return Average(map, quest, GameStateController.RetrieveUserScore);
	}

	private static float Average(int map, int quest, Func<LevelData, float> value)
	{
		int amount = MapConstants.PuzzleAmount(map, quest);
		float total = 0f;
		for (int i = 0; i < amount; i++)
			total += value(new LevelData(map, quest, i));
		return amount == 0 ? 0f : total / amount;
	}
}
