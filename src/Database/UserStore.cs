/*
 * Keeps the local player's whole record as one JSON file in the persistent data folder, read and
 * written through FileIO, plus a per-install device id in PlayerPrefs. Load deserializes the file
 * when it exists; otherwise it returns a fresh user built in memory, which reaches disk only when
 * Save is called.
 */
using System;
using System.Collections.Generic;
using ParseModule;
using ParseModule.LocalData;
using UnityEngine;

namespace Database {
    /// <summary>
    /// The local user's file on disk; a new user with the starting values when there is none yet.
    /// </summary>
    public static class UserStore {
        private const string _FILE_NAME = "LocalUser";

        private const string _DEVICE_ID_KEY = "DeviceId";

        /// <summary>
        /// Made once per install and kept in PlayerPrefs.
        /// </summary>
        public static string DeviceId {
            get {
                // Save writes the new key to disk at once, so later reads return this same
                // 32-hex-digit id ("N" format, no hyphens).
                if (!PlayerPrefs.HasKey(_DEVICE_ID_KEY)) {
                    PlayerPrefs.SetString(_DEVICE_ID_KEY, Guid.NewGuid().ToString("N"));
                    PlayerPrefs.Save();
                }
                return PlayerPrefs.GetString(_DEVICE_ID_KEY);
            }
        }

        public static User Load() {
            if (FileIO.FileExists(_FILE_NAME)) {
                // Read as UTF-8 text, the form Save writes.
                return FileIO.Deserialize<User>(FileIO.ReadFromDisk<string>(_FILE_NAME));
            }
            return NewUser();
        }

        public static void Save(User user) {
            FileIO.WriteToDisk(FileIO.Serialize(user), _FILE_NAME);
        }

        private static User NewUser() {
            var gameState = new ParseModule.LocalData.GameState {
                Hints = Constants.INITIAL_HINTS,
                Lives = Constants.INITIAL_LIVES,
                MaxLives = Constants.INITIAL_LIVES,
                Scores = new List<List<List<float>>>(),
                Stars = new List<List<List<int>>>(),
                Attempts = new List<List<List<int>>>(),
                RbFriendIDs = new List<string>()
            };
            return new User {
                Username = Constants.DEFAULT_USERNAME,
                AccountId = string.Empty,
                GameState = gameState,
                Wallet = new Wallet()
            };
        }
    }
}
