namespace SocialModule {
	/// <summary>
	/// A social user together with the scores they reached.
	/// </summary>
	public interface ISocialPlayer {
		ISocialUser User { get; }

		/// <summary>
		/// The best score on the level; a level below 0 gives the total of the quest.
		/// </summary>
		float GetLevelScore(LevelData level);
	}
}
