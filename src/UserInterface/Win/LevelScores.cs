namespace UserInterface.Win
{
	/// <summary>
	/// Questions about the finished levels of a quest, asked by the map, the level's end and the achievements.
	/// </summary>
	public static class LevelScores
	{
		// Every level of the level's quest is finished: it has a score above zero, as the saved
		// progress counts it. A quest with no levels is not.
		public static bool QuestComplete(LevelData level)
		{
			int levels = MapConstants.PuzzleAmount(level.map, level.quest);
			for (int i = 0; i < levels; i++)
			{
				if (ParseModule.GameStateController.RetrieveUserScore(new LevelData(level.map, level.quest, i)) <= 0f)
				{
					return false;
				}
			}
			return levels > 0;
		}
	}
}
