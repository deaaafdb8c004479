/*
 * Holds a serializable local copy of the player's game state, which Populate copies field by field
 * from the server's game state. Scalar and date setters increment Changes, while the setters for
 * the nested score, star, attempt, quick-play, friend-ID and selected-animal lists leave Changes
 * alone. Progress is computed on each read from the shape of the nested Scores lists. The
 * quick-play lists and SelectedAnimals are created on first read when they are null, so their
 * getters never return null.
 */
using System;
using System.Collections.Generic;
using ParseModule.ServerData;
using UnityEngine;

namespace ParseModule.LocalData {
    [Serializable]
    public class GameState {
        #region Variables

        [SerializeField]
        private int _revealLocationBooster;

        [SerializeField]
        private int _hints;

        [SerializeField]
        private int _lives;

        [SerializeField]
        private int _maxLives;

        [SerializeField]
        private int _spinTokens;

        [SerializeField]
        private int _movesBoost;

        /// <summary>
        /// Scores is nested by map, then quest, then level, as CalculateProgress reads it. Stars
        /// and Attempts are built from the server the same way.
        /// </summary>
        [SerializeField]
        private List<List<List<float>>> _scores;

        [SerializeField]
        private List<List<List<int>>> _stars;

        [SerializeField]
        private List<List<List<int>>> _attempts;

        /// <summary>
        /// The quick-play lists have one level of nesting fewer than Scores.
        /// </summary>
        [SerializeField]
        private List<List<int>> _qpStars;

        [SerializeField]
        private List<List<int>> _qpAttempts;

        [SerializeField]
        private List<List<int>> _qpMoves;

        [SerializeField]
        private DateTime _gateTimer;

        [SerializeField]
        private int _roadblocksCompleted;

        [SerializeField]
        private List<string> _rbFriendIDs;

        [SerializeField]
        private DateTime _rbQuestCompletedTime;

        [SerializeField]
        private int _rbQuestsCompleted;

        [SerializeField]
        private DateTime _lastCompletedLevel;

        [SerializeField]
        private int _introducedAnimals;

        [SerializeField]
        private List<int> _selectedAnimals;

        [SerializeField]
        private int _lastDailyChestIndex;

        /// <summary>
        ///     How many times we've changed this thing. We'll use this to detect when to save data to the server.
        /// </summary>
        [SerializeField]
        private int _changes;


        #endregion

        #region Properties with Side Effects :(

        /// <summary>
        ///     How much progress the local user has made.
        /// </summary>
        public LevelData Progress => CalculateProgress();

        public int RevealLocationBooster {
            get { return _revealLocationBooster; }
            set {
                // Changes rises on every assignment, even when the new value equals the old one.
                Changes++;
                _revealLocationBooster = value;
            }
        }

        public int Hints {
            get { return _hints; }
            set {
                Changes++;
                _hints = value;
            }
        }

        public int Lives {
            get { return _lives; }
            set {
                Changes++;
                _lives = value;
            }
        }

        public int MaxLives {
            get { return _maxLives; }
            set {
                Changes++;
                _maxLives = value;
            }
        }

        public int SpinTokens {
            get { return _spinTokens; }
            set {
                Changes++;
                _spinTokens = value;
            }
        }

        public int MovesBoost {
            get { return _movesBoost; }
            set {
                Changes++;
                _movesBoost = value;
            }
        }

        /// <summary>
        /// Assigning this property does not touch Changes. The same holds for the other list
        /// properties, so replacing any list alone leaves the counter as it was.
        /// </summary>
        public List<List<List<float>>> Scores {
            get { return _scores; }
            set { _scores = value; }
        }

        public List<List<List<int>>> Stars {
            get { return _stars; }
            set { _stars = value; }
        }

        public List<List<List<int>>> Attempts {
            get { return _attempts; }
            set { _attempts = value; }
        }

        public List<List<int>> QpStars {
            // A null backing list is replaced by an empty one and stored, so later reads return
            // the same instance.
            get { return _qpStars ?? (_qpStars = new List<List<int>>()); }
            set { _qpStars = value; }
        }

        public List<List<int>> QpAttempts {
            get { return _qpAttempts ?? (_qpAttempts = new List<List<int>>()); }
            set { _qpAttempts = value; }
        }

        public List<List<int>> QpMoves {
            get { return _qpMoves ?? (_qpMoves = new List<List<int>>()); }
            set { _qpMoves = value; }
        }

        public DateTime GateTimer {
            get { return _gateTimer; }
            set {
                Changes++;
                _gateTimer = value;
            }
        }

        public int RoadblocksCompleted {
            get { return _roadblocksCompleted; }
            set {
                Changes++;
                _roadblocksCompleted = value;
            }
        }

        public List<string> RbFriendIDs {
            get { return _rbFriendIDs; }
            set {
                _rbFriendIDs = value;
            }
        }

        public DateTime RbQuestCompletedTime {
            get { return _rbQuestCompletedTime; }
            set {
                Changes++;
                _rbQuestCompletedTime = value;
            }
        }

        public int RbQuestsCompleted {
            get { return _rbQuestsCompleted; }
            set {
                Changes++;
                _rbQuestsCompleted = value;
            }
        }

        public DateTime LastCompletedLevel {
            get { return _lastCompletedLevel; }
            set {
                Changes++;
                _lastCompletedLevel = value;
            }
        }

        public int IntroducedAnimals {
            get { return _introducedAnimals; }
            set {
                Changes++;
                _introducedAnimals = value;
            }
        }

        public List<int> SelectedAnimals {
            // The default is a new list copied from Constants.INITIAL_SELECTED_ANIMALS, so edits
            // to it do not alter the constant.
            get { return _selectedAnimals ?? (_selectedAnimals = new List<int>(Constants.INITIAL_SELECTED_ANIMALS)); }
            set { _selectedAnimals = value; }
        }

        public int LastDailyChestIndex {
            get { return _lastDailyChestIndex; }
            set {
                Changes++;
                _lastDailyChestIndex = value;
            }
        }

        public int Changes {
            get { return _changes; }
            set { _changes = value; }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Progress is taken from the last index at each nesting level. With 2 maps, 3 quests in
        /// the last map and 4 scores in its last quest, the result is map 1, quest 2, level 3.
        /// </summary>
        private LevelData CalculateProgress() {
            if (Scores.Count == 0) {
                // Without any map, the result is map 0, quest 0 and level -1, one below the first
                // level index.
                return new LevelData(0, 0, -1, string.Empty);
            }

            var map = Scores.Count - 1;
            var quest = Scores[map].Count - 1;
            var level = Scores[map][quest].Count - 1;

            return new LevelData {
                map = map,
                quest = quest,
                level = level
            };
        }
        #endregion

        #region Interchange Methods

        /// <summary>
        /// Assignments go through the properties, so one call raises Changes by 13, the number of
        /// counting setters assigned here.
        /// </summary>
        public GameState Populate(ServerData.GameState serverGameState) {
            RevealLocationBooster   = serverGameState.RevealLocationBooster;
            Hints                   = serverGameState.Hints;
            Lives                   = serverGameState.Lives;
            MaxLives                = serverGameState.MaxLives;
            SpinTokens              = serverGameState.SpinTokens;
            MovesBoost              = serverGameState.MovesBoost;
            // A null list from the server becomes an empty list. A non-null list is converted to
            // typed nested lists through CastNestedILists.
            Scores                  = serverGameState.Scores != null ? serverGameState.Scores.CastNestedILists<float>() : new List<List<List<float>>>();
            Stars                   = serverGameState.Stars != null ? serverGameState.Stars.CastNestedILists<int>() : new List<List<List<int>>>();
            Attempts                = serverGameState.Attempts != null ? serverGameState.Attempts.CastNestedILists<int>() : new List<List<List<int>>>();
            QpStars                 = serverGameState.QpStars != null ? serverGameState.QpStars.CastNestedILists<int>() : new List<List<int>>();
            QpAttempts              = serverGameState.QpAttempts != null ? serverGameState.QpAttempts.CastNestedILists<int>() : new List<List<int>>();
            QpMoves                 = serverGameState.QpMoves != null ? serverGameState.QpMoves.CastNestedILists<int>() : new List<List<int>>();
            GateTimer               = serverGameState.GateTimer;
            RoadblocksCompleted     = serverGameState.RoadblocksCompleted;
            RbQuestsCompleted       = serverGameState.RbQuestsCompleted;
            // Building a new list copies the friend IDs, so later local edits leave the server
            // object's list unchanged.
            RbFriendIDs             = serverGameState.RbFriendIDs != null ? new List<string>(serverGameState.RbFriendIDs) : new List<string>();
            RbQuestCompletedTime    = serverGameState.RbQuestCompletedTime;
            LastCompletedLevel      = serverGameState.LastCompletedLevel;
            IntroducedAnimals       = serverGameState.IntroducedAnimals;
            // Without server data, SelectedAnimals falls back to a copy of the initial constant,
            // the same default its getter uses.
            SelectedAnimals         = serverGameState.SelectedAnimals != null ? new List<int>(serverGameState.SelectedAnimals): new List<int>(Constants.INITIAL_SELECTED_ANIMALS);
            LastDailyChestIndex     = serverGameState.LastDailyChestIndex;

            // Returning this lets the call be chained onto construction, for example new
            // GameState().Populate(serverState).
            return this;
        }

        #endregion
    }
}
