using System;
using System.Collections.Generic;

namespace ParseModule
{
    /// <summary>
    /// Asks the server for the current announcements.
    /// </summary>
    public static class AnnouncementDownloader
    {
        private const string _ANNOUNCEMENTS_FUNCTION = "GetAnnouncements";

        /// <summary>
        /// The callback runs whether or not the fetch succeeds.
        /// </summary>
        public static void Fetch(Action callback)
        {
            Server.CloudCall(_ANNOUNCEMENTS_FUNCTION, new Dictionary<string, object>(), result => callback());
        }
    }
}
