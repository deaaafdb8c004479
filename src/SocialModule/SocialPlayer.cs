using System.Collections.Generic;
using System.Linq;

namespace SocialModule {
	/// <summary>
	/// A social user with their best scores, held as map, quest, level lists like the game state's.
	/// </summary>
	public class SocialPlayer : ISocialPlayer {
		readonly List<List<List<float>>> _scores;

		public SocialPlayer(ISocialUser user, List<List<List<float>>> scores) {
			User = user;
			_scores = scores ?? new List<List<List<float>>>();
		}

		public ISocialUser User { get; private set; }

		/// <summary>
		/// A level not played, a roadblock or a quickplay level scores 0.
		/// </summary>
		public float GetLevelScore(LevelData level) {
			if(level.isFreeplay || level.map < 0 || level.map >= _scores.Count || level.quest < 0 || level.quest >= _scores[level.map].Count) {
				return 0f;
			}
			List<float> quest = _scores[level.map][level.quest];
			if(level.level < 0) {
				return quest.Sum();
			}
			return level.level < quest.Count ? quest[level.level] : 0f;
		}
	}
}
