/*
 * Holds the game state record as read from the server, as plain settable properties with no logic
 * of their own.
 */
using System;
using System.Collections.Generic;

namespace ParseModule.ServerData {
    /// <summary>
    /// The player's game state as the server keeps it; nested lists hold their values as objects, as
    /// they come from the server.
    /// </summary>
    public class GameState {
        public int RevealLocationBooster { get; set; }
        public int Hints { get; set; }
        public int Lives { get; set; }
        public int MaxLives { get; set; }
        public int SpinTokens { get; set; }
        public int MovesBoost { get; set; }
        /// <summary>
        /// Three levels of untyped values; CastNestedILists&lt;T&gt; on this type yields
        /// List&lt;List&lt;List&lt;T&gt;&gt;&gt;.
        /// </summary>
        public IList<IList<IList<object>>> Scores { get; set; }
        public IList<IList<IList<object>>> Stars { get; set; }
        public IList<IList<IList<object>>> Attempts { get; set; }
        /// <summary>
        /// Two levels deep, matching the two-level CastNestedILists&lt;T&gt; overload.
        /// </summary>
        public IList<IList<object>> QpStars { get; set; }
        public IList<IList<object>> QpAttempts { get; set; }
        public IList<IList<object>> QpMoves { get; set; }
        public DateTime GateTimer { get; set; }
        public int RoadblocksCompleted { get; set; }
        public List<string> RbFriendIDs { get; set; }
        public DateTime RbQuestCompletedTime { get; set; }
        public int RbQuestsCompleted { get; set; }
        public DateTime LastCompletedLevel { get; set; }
        public int IntroducedAnimals { get; set; }
        public List<int> SelectedAnimals { get; set; }
        public int LastDailyChestIndex { get; set; }
        /// <summary>
        /// At login UserController compares this count with the local Changes, and a larger server
        /// value opens the conflict popup; taking the server state copies this count locally.
        /// </summary>
        public int Changes { get; set; }
    }
}
