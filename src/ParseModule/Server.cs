using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Parse;
using Parse_Objects;
using ParseModule.Data;
using ParseModule.DataWrapper;

namespace ParseModule {
    /// <summary>
    /// Calls to the Parse server: cloud functions, the player's login and the saved game state. Each
    /// callback runs where the call's task completes.
    /// </summary>
    public static class Server {
        /// <summary>
        /// Whether a player record was found or made on the server this session.
        /// </summary>
        public static bool IsLoggedIn { get; private set; }

        public static void CloudCall(string function, IDictionary<string, object> parameters, Action<ServerResult> callback) {
            CloudCall<object>(function, parameters, (result, answer) => {
                if (callback != null) callback(result);
            });
        }

        public static void CloudCall<T>(string function, IDictionary<string, object> parameters, Action<ServerResult, T> callback) {
            ParseCloud.CallFunctionAsync<T>(function, parameters).ContinueWith(task => {
                if (callback != null) callback(Result(task), task.IsFaulted ? default(T) : task.Result);
            }, TaskContinuationOptions.ExecuteSynchronously);
        }

        /// <summary>
        /// Finds the player record of the account, or makes it.
        /// </summary>
        public static void Login(string accountKey, Action<ServerResult> callback) {
            ParseObjects.FindOrCreate(ParseKeys.USER_CLASS, ParseKeys.ACCOUNT, accountKey, (result, user) => {
                if (!result.isSuccessful) {
                    if (callback != null) callback(result);
                    return;
                }
                user.SaveAsync().ContinueWith(task => {
                    IsLoggedIn = !task.IsFaulted;
                    if (callback != null) callback(Result(task));
                }, TaskContinuationOptions.ExecuteSynchronously);
            });
        }

        public static void SaveGameState(string accountKey, LocalData.GameState gameState, Action<ServerResult> callback) {
            ParseObjects.FindOrCreate(ParseKeys.GAME_STATE_CLASS, ParseKeys.ACCOUNT, accountKey, (result, record) => {
                if (!result.isSuccessful) {
                    if (callback != null) callback(result);
                    return;
                }
                GameStateWrapper.Write(record, gameState);
                record.SaveAsync().ContinueWith(task => {
                    if (callback != null) callback(Result(task));
                }, TaskContinuationOptions.ExecuteSynchronously);
            });
        }

        /// <summary>
        /// The account's saved game state, null when it has none.
        /// </summary>
        public static void FetchGameState(string accountKey, Action<ServerResult, ServerData.GameState> callback) {
            ParseObjects.Find(ParseKeys.GAME_STATE_CLASS, ParseKeys.ACCOUNT, accountKey, (result, record) => {
                if (callback != null) callback(result, record != null ? GameStateWrapper.Read(record) : null);
            });
        }

        public static ServerResult Result(Task task) {
            if (!task.IsFaulted) return new ServerResult { isSuccessful = true };
            return new ServerResult { isSuccessful = false, error = task.Exception.GetBaseException().Message };
        }
    }
}
