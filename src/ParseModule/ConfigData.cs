using System.Collections.Generic;

namespace ParseModule
{
    /// <summary>
    /// Settings that the server hands out; the initial values are those used while none has been
    /// fetched.
    /// </summary>
    public class ConfigData
    {
        /// <summary>
        /// Store page of the game, opened to update or rate it.
        /// </summary>
        public string StoreUrl = "https://store.studio.example/";

        /// <summary>
        /// Builds older than this version must update before playing.
        /// </summary>
        public string MinimumVersion = "0";

        /// <summary>
        /// Seconds between message polls.
        /// </summary>
        public int MessagePollRate = 60;

        /// <summary>
        /// Percent of sessions that send level analytics.
        /// </summary>
        public int AnalyticsAllocation = 30;

        /// <summary>
        /// Names of the cross-promotion bundles that may be shown.
        /// </summary>
        public List<string> CrossPromotionList = new List<string>();
    }
}
