using ParseModule;

namespace UserInterface.Win
{
	/// <summary>
	/// The results of won levels in the player's game state.
	/// </summary>
	public static class LevelScores
	{
		/// <summary>
		/// Stores the score and stars of a won level, keeping the better ones, and returns the
		/// score stored before.
		/// </summary>
		public static float Record(LevelData level, CompletionData data)
		{
			float previousScore = GameStateController.RetrieveUserScore(level);
			GameStateController.UpdateLevelScore(level, data.score, data.stars, null);
			return previousScore;
		}

		// Every level of the level's quest has stars.
		public static bool QuestComplete(LevelData level)
		{
			int levels = MapConstants.PuzzleAmount(level.map, level.quest);
			for (int i = 0; i < levels; i++)
			{
				if (StorageMediator.GetStars(new LevelData(level.map, level.quest, i)) <= 0)
				{
					return false;
				}
			}
			return true;
		}
	}
}
