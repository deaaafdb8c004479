using System;
using System.Collections.Generic;

namespace ParseModule
{
    /// <summary>
    /// Asks the server for the current announcements and shows each in its popup.
    /// </summary>
    public static class AnnouncementDownloader
    {
        private const string _ANNOUNCEMENTS_FUNCTION = "GetAnnouncements";

        /// <summary>
        /// Shows each announcement that the server answers with (a JSON list); the callback runs whether
        /// or not the fetch succeeds.
        /// </summary>
        public static void Fetch(Action callback)
        {
            Server.CloudCall<string>(_ANNOUNCEMENTS_FUNCTION, new Dictionary<string, object>(), (result, json) => {
                if (result.isSuccessful && !string.IsNullOrEmpty(json))
                    Show(FileIO.Deserialize<List<LocalData.Announcement>>(json));
                callback();
            });
        }

        /// <summary>
        /// Opens a popup for each announcement, one after another.
        /// </summary>
        public static void Show(List<LocalData.Announcement> announcements)
        {
            foreach (LocalData.Announcement announcement in announcements)
                UserInterface.System.PopupMachine.Spawn(new AnnouncementPopup(announcement));
        }
    }
}
