using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Parse;
using UnityEngine;

namespace ParseModule
{
    /// <summary>
    /// Fetches the current announcements from the server and keeps them in PlayerPrefs for the
    /// announcement popup.
    /// </summary>
    public static class AnnouncementDownloader
    {
        private const string _ANNOUNCEMENTS_KEY = "Announcements";
        private const string _ANNOUNCEMENTS_FUNCTION = "GetAnnouncements";

        /// <summary>
        /// The callback runs whether or not the fetch succeeds.
        /// </summary>
        public static void Fetch(Action callback)
        {
            if (Log.Validate(Log.Type.Server, Log.Verbosity.Entry))
                Debug.Log("AnnouncementDownloader - Fetch");

            ParseCloud.CallFunctionAsync<List<object>>(_ANNOUNCEMENTS_FUNCTION, new Dictionary<string, object>())
                .ContinueWith(task =>
                {
                    if (task.Status == TaskStatus.RanToCompletion && task.Result != null)
                    {
                        PlayerPrefs.SetString(_ANNOUNCEMENTS_KEY, JsonConvert.SerializeObject(task.Result));
                        PlayerPrefs.Save();
                    }
                    else if (Log.Validate(Log.Type.Server, Log.Verbosity.Warning))
                    {
                        Debug.LogWarning("AnnouncementDownloader - Fetch: " + (task.Exception != null ? task.Exception.GetBaseException().Message : "no announcements"));
                    }

                    if (callback != null)
                    {
                        callback();
                    }
                }, TaskContinuationOptions.ExecuteSynchronously);
        }
    }
}
