using System;
using System.Collections.Generic;

namespace ParseModule {
    /// <summary>
    /// Reads and changes the local user's game state: level scores, stars and attempts, quickplay
    /// records and the virtual goods. Each change is saved through UserController.
    /// </summary>
    public static class GameStateController {
        public enum VirtualGoodType {
            Hint,
            Life,
            RevealLocation,
            SpinToken
        }

        /// <summary>
        /// Raised with the new spin token count whenever it changes.
        /// </summary>
        public static event Action<int> TokensUpdateEvent;

        public static LocalData.GameState GameState {
            get { return UserController.LocalUser.GameState; }
        }

        /// <summary>
        /// Adds amount (negative to take) to the count of the good; the count is not kept above zero.
        /// </summary>
        public static void UpdateVirtualGoods(VirtualGoodType type, int amount) {
            switch (type) {
                case VirtualGoodType.Hint:
                    GameState.Hints += amount;
                    break;
                case VirtualGoodType.Life:
                    GameState.Lives += amount;
                    break;
                case VirtualGoodType.RevealLocation:
                    GameState.RevealLocationBooster += amount;
                    break;
                case VirtualGoodType.SpinToken:
                    GameState.SpinTokens += amount;
                    if (TokensUpdateEvent != null) TokensUpdateEvent(GameState.SpinTokens);
                    break;
            }
            UserController.Save(null, false, false);
        }

        /// <summary>
        /// Keeps the best score and stars of a level. A level counts as finished once it has a score
        /// above zero.
        /// </summary>
        public static void UpdateLevelScore(LevelData level, float score, int stars, Action callback) {
            var scores = Slot(GameState.Scores, level);
            var starList = Slot(GameState.Stars, level);
            scores[level.level] = Math.Max(scores[level.level], score);
            starList[level.level] = Math.Max(starList[level.level], stars);
            GameState.LastCompletedLevel = DateTime.UtcNow;
            UserController.Save(callback, false, false);
        }

        public static void UpdateLevelAttempts(LevelData level, Action callback) {
            Slot(GameState.Attempts, level)[level.level]++;
            GameState.Changes++;
            UserController.Save(callback, false, false);
        }

        /// <summary>
        /// Stars of a level, 0 when it has none recorded.
        /// </summary>
        public static int RetrieveUserStarCount(LevelData level) {
            return Get(GameState.Stars, level.map, level.quest, level.level);
        }

        public static float RetrieveUserScore(LevelData level) {
            return Get(GameState.Scores, level.map, level.quest, level.level);
        }

        public static int RetrieveUserTotalStarCount() {
            int total = 0;
            foreach (var map in GameState.Stars)
                foreach (var quest in map)
                    foreach (var stars in quest)
                        total += stars;
            return total;
        }

        /// <summary>
        /// Whether every level of the quest of the current progress is finished.
        /// </summary>
        public static bool CompletedLevelSet() {
            var progress = GameState.Progress;
            return progress.level >= 0 && UserInterface.Win.LevelScores.QuestComplete(progress);
        }

        /// <summary>
        /// The first unfinished level of the quest, after the given level and wrapping round to the
        /// start; the given level itself when every other one is finished.
        /// </summary>
        public static LevelData NextIncompleteLevel(LevelData level) {
            int amount = MapConstants.PuzzleAmount(level.map, level.quest);
            for (int i = 1; i <= amount; i++) {
                int candidate = (level.level + i) % amount;
                if (Get(GameState.Scores, level.map, level.quest, candidate) <= 0f) {
                    level.level = candidate;
                    return level;
                }
            }
            return level;
        }

        public static int GetQpAttemptsCount(int pack, int level) {
            return Get(GameState.QpAttempts, pack, level);
        }

        public static void UpdateQpAttempts(int pack, int level, Action callback) {
            Slot(GameState.QpAttempts, pack, level)[level]++;
            GameState.Changes++;
            UserController.Save(callback, false, false);
        }

        /// <summary>
        /// Fewest moves a quickplay level was finished in, 0 when never finished.
        /// </summary>
        public static int GetQpMovesCount(int pack, int level) {
            return Get(GameState.QpMoves, pack, level);
        }

        public static void UpdateQpMovesCount(int pack, int level, int moves, Action callback) {
            var list = Slot(GameState.QpMoves, pack, level);
            if (list[level] == 0 || moves < list[level]) {
                list[level] = moves;
                GameState.Changes++;
            }
            UserController.Save(callback, false, false);
        }

        public static void UpdateQpStarCount(int pack, int level, int stars, Action callback) {
            var list = Slot(GameState.QpStars, pack, level);
            if (stars > list[level]) {
                list[level] = stars;
                GameState.Changes++;
            }
            UserController.Save(callback, false, false);
        }

        /// <summary>
        /// The level's list, grown with zeros up to the level so its index can be written.
        /// </summary>
        private static List<T> Slot<T>(List<List<List<T>>> lists, LevelData level) {
            while (lists.Count <= level.map) lists.Add(new List<List<T>>());
            return Slot(lists[level.map], level.quest, level.level);
        }

        private static List<T> Slot<T>(List<List<T>> lists, int index, int level) {
            while (lists.Count <= index) lists.Add(new List<T>());
            var list = lists[index];
            while (list.Count <= level) list.Add(default(T));
            return list;
        }

        private static T Get<T>(List<List<List<T>>> lists, int map, int quest, int level) {
            if (map < 0 || map >= lists.Count) return default(T);
            return Get(lists[map], quest, level);
        }

        private static T Get<T>(List<List<T>> lists, int index, int level) {
            if (index < 0 || index >= lists.Count || level < 0 || level >= lists[index].Count) return default(T);
            return lists[index][level];
        }
    }
}
