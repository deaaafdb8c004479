using ParseModule;

/// <summary>
/// Brings the achievements that count totals (stars, levels, quests) up to date with the saved
/// progress.
/// </summary>
public static class DataValidate
{
	public static void Check()
	{
		AchievementTriggers.StarCountChecks(GameStateController.RetrieveUserTotalStarCount());
		AchievementTriggers.LevelCountCheck();
		AchievementTriggers.QuestCountCheck();
	}
}
