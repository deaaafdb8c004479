/*
 * Converts between the local GameState and a ParseObject. Write sets one record field per state
 * member under fixed keys, and Read builds a ServerData.GameState from those same keys. Read
 * relies on helpers that tolerate absent fields. Value gives the type's default. Nested3 and
 * Nested2 give null when the key is missing or null, and otherwise rebuild the nested lists. Items
 * turns any enumerable into a List<object>. The keys used in Write and Read must stay in step, or
 * a field is lost on a round trip.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Parse;

namespace ParseModule.DataWrapper {
    /// <summary>
    /// Copies the player's game state into a server record and back out of one.
    /// </summary>
    public static class GameStateWrapper {
        /// <summary>
        /// Each key set here is read back by Read. A field added on one side needs the same key on
        /// the other.
        /// </summary>
        public static void Write(ParseObject record, LocalData.GameState state) {
            record["revealLocationBooster"] = state.RevealLocationBooster;
            record["hints"] = state.Hints;
            record["lives"] = state.Lives;
            record["maxLives"] = state.MaxLives;
            record["spinTokens"] = state.SpinTokens;
            record["movesBoost"] = state.MovesBoost;
            record["scores"] = state.Scores;
            record["stars"] = state.Stars;
            record["attempts"] = state.Attempts;
            record["qpStars"] = state.QpStars;
            record["qpAttempts"] = state.QpAttempts;
            record["qpMoves"] = state.QpMoves;
            record["gateTimer"] = state.GateTimer;
            record["roadblocksCompleted"] = state.RoadblocksCompleted;
            record["rbFriendIDs"] = state.RbFriendIDs;
            record["rbQuestCompletedTime"] = state.RbQuestCompletedTime;
            record["rbQuestsCompleted"] = state.RbQuestsCompleted;
            record["lastCompletedLevel"] = state.LastCompletedLevel;
            record["introducedAnimals"] = state.IntroducedAnimals;
            record["selectedAnimals"] = state.SelectedAnimals;
            record["lastDailyChestIndex"] = state.LastDailyChestIndex;
            record["changes"] = state.Changes;
        }

        /// <summary>
        /// Fields the record lacks are left at their defaults.
        /// </summary>
        public static ServerData.GameState Read(ParseObject record) {
            // The rbFriendIDs items are cast to string. The selectedAnimals items go through
            // Convert.ToInt32, so a number stored as another numeric type, such as a long 3, still
            // becomes the int 3.
            return new ServerData.GameState {
                RevealLocationBooster = Value<int>(record, "revealLocationBooster"),
                Hints = Value<int>(record, "hints"),
                Lives = Value<int>(record, "lives"),
                MaxLives = Value<int>(record, "maxLives"),
                SpinTokens = Value<int>(record, "spinTokens"),
                MovesBoost = Value<int>(record, "movesBoost"),
                Scores = Nested3(record, "scores"),
                Stars = Nested3(record, "stars"),
                Attempts = Nested3(record, "attempts"),
                QpStars = Nested2(record, "qpStars"),
                QpAttempts = Nested2(record, "qpAttempts"),
                QpMoves = Nested2(record, "qpMoves"),
                GateTimer = Value<DateTime>(record, "gateTimer"),
                RoadblocksCompleted = Value<int>(record, "roadblocksCompleted"),
                RbFriendIDs = record.ContainsKey("rbFriendIDs") ? Items(record["rbFriendIDs"]).Select(id => (string)id).ToList() : null,
                RbQuestCompletedTime = Value<DateTime>(record, "rbQuestCompletedTime"),
                RbQuestsCompleted = Value<int>(record, "rbQuestsCompleted"),
                LastCompletedLevel = Value<DateTime>(record, "lastCompletedLevel"),
                IntroducedAnimals = Value<int>(record, "introducedAnimals"),
                SelectedAnimals = record.ContainsKey("selectedAnimals") ? Items(record["selectedAnimals"]).Select(Convert.ToInt32).ToList() : null,
                LastDailyChestIndex = Value<int>(record, "lastDailyChestIndex"),
                Changes = Value<int>(record, "changes")
            };
        }

        /// <summary>
        /// An absent key yields default(T): 0 for int and DateTime.MinValue for DateTime.
        /// </summary>
        private static T Value<T>(ParseObject record, string key) {
            return record.ContainsKey(key) ? record.Get<T>(key) : default(T);
        }

        /// <summary>
        /// Rebuilds three levels: maps, then quests, then the values, which are left as object. For
        /// example, [[[1,2]],[]] becomes two maps, the first holding one quest with items 1 and 2.
        /// </summary>
        private static IList<IList<IList<object>>> Nested3(ParseObject record, string key) {
            if (!record.ContainsKey(key) || record[key] == null) return null;
            return Items(record[key]).Select(map => (IList<IList<object>>)Items(map).Select(Items).ToList()).ToList();
        }

        /// <summary>
        /// Two levels, per pack then per level. The values stay as object.
        /// </summary>
        private static IList<IList<object>> Nested2(ParseObject record, string key) {
            if (!record.ContainsKey(key) || record[key] == null) return null;
            return Items(record[key]).Select(Items).ToList();
        }

        /// <summary>
        /// Casting to the non-generic IEnumerable accepts whatever list type the record holds.
        /// ToList returns a new list.
        /// </summary>
        private static IList<object> Items(object list) {
            return ((IEnumerable)list).Cast<object>().ToList();
        }
    }
}
