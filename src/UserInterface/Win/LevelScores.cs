namespace UserInterface.Win
{
	/// <summary>
	/// Questions about the won levels of a quest, asked when a level is won.
	/// </summary>
	public static class LevelScores
	{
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
