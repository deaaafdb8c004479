using System;
using Database;
using ParseModule.LocalData;
using SocialModule;
using UnityEngine;

namespace ParseModule {
    /// <summary>
    /// Holds the local user and keeps it saved: always on disk, and on the server when one is reached
    /// and the user is logged in there.
    /// </summary>
    public static class UserController {
        /// <summary>
        /// Changes to the game state after which a plain Save also goes to the server.
        /// </summary>
        private const int _CHANGES_PER_SERVER_SAVE = 10;

        private static User _localUser;

        private static string _userFolder;

        private static int _changesAtServerSave;

        /// <summary>
        /// Read from disk on first use, and again if the player's data folder changes.
        /// </summary>
        public static User LocalUser {
            get {
                if (_localUser == null || _userFolder != Application.persistentDataPath) Load();
                return _localUser;
            }
        }

        /// <summary>
        /// Reads the user from disk, then logs in to the server when one is reached; when the server copy
        /// has seen more changes, ConflictPopup asks which to keep, and the callback waits for the choice.
        /// </summary>
        public static void Login(Action callback) {
            Load();

            if (!Reachability.IsServerReachable) {
                if (callback != null) callback();
                return;
            }

            Server.Login(AccountKey(), result => {
                if (!result.isSuccessful) {
                    if (callback != null) callback();
                    return;
                }
                Server.FetchGameState(AccountKey(), (fetch, serverState) => {
                    if (fetch.isSuccessful && serverState != null && serverState.Changes > LocalUser.GameState.Changes) {
                        UserInterface.System.PopupMachine.Spawn(new ConflictPopup(SignedInService(), LocalUser.AccountId, callback), true);
                        return;
                    }
                    if (callback != null) callback();
                });
            });
        }

        /// <summary>
        /// Facebook, else the game service (Google Play on this Android game), else none (Mock).
        /// </summary>
        private static ConflictPopup.Service SignedInService() {
            if (SocialNetwork.Service.IsLoggedIn) return ConflictPopup.Service.Facebook;
            return GameService.Service.IsLoggedIn ? ConflictPopup.Service.GooglePlay : ConflictPopup.Service.Mock;
        }

        private static void Load() {
            _userFolder = Application.persistentDataPath;
            _localUser = UserStore.Load();
            _changesAtServerSave = _localUser.GameState.Changes;
        }

        public static bool IsUserLoggedIn() {
            return Server.IsLoggedIn;
        }

        /// <summary>
        /// Writes the user to disk. The game state also goes to the server when forceServerSave is set
        /// or enough changes have gathered; waitForServer holds the callback until the server answers,
        /// otherwise it runs once the disk copy is written.
        /// </summary>
        public static void Save(Action callback, bool forceServerSave, bool waitForServer) {
            UserStore.Save(LocalUser);

            bool toServer = IsUserLoggedIn() && Reachability.IsServerReachable &&
                            (forceServerSave || LocalUser.GameState.Changes - _changesAtServerSave >= _CHANGES_PER_SERVER_SAVE);
            if (!toServer) {
                if (callback != null) callback();
                return;
            }

            _changesAtServerSave = LocalUser.GameState.Changes;
            Server.SaveGameState(AccountKey(), LocalUser.GameState, result => {
                if (waitForServer && callback != null) callback();
            });
            if (!waitForServer && callback != null) callback();
        }

        /// <summary>
        /// Once a game service is signed in, the game state goes to the server at once so the signed-in
        /// player's progress is current there; then calls back.
        /// </summary>
        public static void CheckGameService(Action callback) {
            if (!GameService.Service.IsLoggedIn) {
                if (callback != null) callback();
                return;
            }
            Save(callback, true, true);
        }

        public static void RetrieveFacebookAccount(string userId, string accessToken, DateTime expiresAt, Action callback) {
            RetrieveAccount(userId, callback);
        }

        public static void RetrieveGameServiceAccount(string userId, Action callback) {
            RetrieveAccount(userId, callback);
        }

        public static void OverwriteFacebookAccount(string userId, string accessToken, DateTime expiresAt, Action callback) {
            OverwriteAccount(userId, callback);
        }

        public static void OverwriteGameServiceAccount(string userId, Action callback) {
            OverwriteAccount(userId, callback);
        }

        /// <summary>
        /// Takes the account's saved game state in place of the local one. Without a server nothing
        /// can be fetched and the local state stays.
        /// </summary>
        private static void RetrieveAccount(string userId, Action callback) {
            if (!Reachability.IsServerReachable) {
                if (callback != null) callback();
                return;
            }

            LocalUser.AccountId = userId;
            Server.FetchGameState(AccountKey(), (result, serverState) => {
                if (result.isSuccessful && serverState != null) {
                    UsePopulated(serverState);
                }
                UserStore.Save(LocalUser);
                if (callback != null) callback();
            });
        }

        /// <summary>
        /// Links the account and makes the local game state its saved one.
        /// </summary>
        private static void OverwriteAccount(string userId, Action callback) {
            LocalUser.AccountId = userId;
            Save(callback, true, true);
        }

        private static void UsePopulated(ServerData.GameState serverState) {
            LocalUser.GameState = new LocalData.GameState().Populate(serverState);
            LocalUser.GameState.Changes = serverState.Changes;
            _changesAtServerSave = serverState.Changes;
            UserStore.Save(LocalUser);
        }

        /// <summary>
        /// The server keeps a game state per linked account, or per device user before one is linked.
        /// </summary>
        private static string AccountKey() {
            return string.IsNullOrEmpty(LocalUser.AccountId) ? UserStore.DeviceId : LocalUser.AccountId;
        }
    }
}
