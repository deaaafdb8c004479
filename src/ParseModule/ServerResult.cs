/*
 * Holds the outcome of a server call: a success flag and an error string.
 */
namespace ParseModule {
    public class ServerResult {
        public bool isSuccessful;
        public string error;
    }
}
