namespace ParseModule.Data {
    /// <summary>
    /// Names of the server's record classes and of their fields.
    /// </summary>
    public static class ParseKeys {
        public const string USER_CLASS = "Player";
        public const string GAME_STATE_CLASS = "GameState";

        /// <summary>
        /// The account (or device) a record belongs to.
        /// </summary>
        public const string ACCOUNT = "account";
    }
}
