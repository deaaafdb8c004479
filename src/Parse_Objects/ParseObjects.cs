using System;
using System.Linq;
using System.Threading.Tasks;
using Parse;
using ParseModule;

namespace Parse_Objects {
    /// <summary>
    /// Looks up server records by one field.
    /// </summary>
    public static class ParseObjects {
        /// <summary>
        /// The first record of the class whose key holds value; null when there is none.
        /// </summary>
        public static void Find(string className, string key, object value, Action<ServerResult, ParseObject> callback) {
            new ParseQuery<ParseObject>(className).WhereEqualTo(key, value).FindAsync().ContinueWith(task => {
                callback(Server.Result(task), task.IsFaulted ? null : task.Result.FirstOrDefault());
            }, TaskContinuationOptions.ExecuteSynchronously);
        }

        /// <summary>
        /// As Find, but a missing record is made (not yet saved) with key set to value.
        /// </summary>
        public static void FindOrCreate(string className, string key, object value, Action<ServerResult, ParseObject> callback) {
            Find(className, key, value, (result, record) => {
                if (result.isSuccessful && record == null) {
                    record = new ParseObject(className);
                    record[key] = value;
                }
                callback(result, record);
            });
        }
    }
}
