using System;

namespace ParseModule.LocalData {
    /// <summary>
    /// The player on this device: name, saved progress and wallet, written to disk as one file.
    /// </summary>
    [Serializable]
    public class User {
        public string Username;

        /// <summary>
        /// Id of the linked social or game service account, empty while none is linked.
        /// </summary>
        public string AccountId;

        public GameState GameState;

        public Wallet Wallet;
    }
}
