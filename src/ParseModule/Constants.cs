namespace ParseModule {
    /// <summary>
    /// Starting values of a new player's data.
    /// </summary>
    public static class Constants {
        /// <summary>
        /// The animal shown on each path, indexed by path id: each of the nine paths (the terrains
        /// of the bestiary) starts with its own animal, whose id is the path's.
        /// </summary>
        public static readonly int[] INITIAL_SELECTED_ANIMALS = { 0, 1, 2, 3, 4, 5, 6, 7, 8 };

        public const int INITIAL_HINTS = 3;

        public const int INITIAL_LIVES = 5;

        public const string DEFAULT_USERNAME = "Player";
    }
}
