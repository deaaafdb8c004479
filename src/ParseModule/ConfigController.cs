using System;
using System.Collections.Generic;
using System.Globalization;
using Newtonsoft.Json;
using UnityEngine;

namespace ParseModule
{
    /// <summary>
    /// The game's settings from the server. The last fetched settings are kept in PlayerPrefs; until
    /// one is fetched the defaults of ConfigData apply.
    /// </summary>
    public static class ConfigController
    {
        private const string _CONFIG_KEY = "Config";
        private const string _FETCH_TIME_KEY = "ConfigFetchTime";
        private const string _CONFIG_FUNCTION = "GetConfig";

        /// <summary>
        /// A fetched config is used this long before it is fetched again.
        /// </summary>
        private static readonly TimeSpan _CONFIG_LIFETIME = TimeSpan.FromHours(24);

        private static string _configJson;
        private static ConfigData _config;

        /// <summary>
        /// Read again whenever the saved config changes.
        /// </summary>
        public static ConfigData Config
        {
            get
            {
                string json = PlayerPrefs.GetString(_CONFIG_KEY);
                if (_config == null || json != _configJson)
                {
                    _configJson = json;
                    _config = string.IsNullOrEmpty(json) ? new ConfigData() : JsonConvert.DeserializeObject<ConfigData>(json);
                }
                return _config;
            }
        }

        /// <summary>
        /// True when no config was fetched yet or the fetched one is too old.
        /// </summary>
        public static bool ConfigFetchRequired()
        {
            string fetchTime = PlayerPrefs.GetString(_FETCH_TIME_KEY);
            if (string.IsNullOrEmpty(fetchTime))
            {
                return true;
            }
            DateTime fetched = DateTime.Parse(fetchTime, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
            return DateTime.UtcNow - fetched > _CONFIG_LIFETIME;
        }

        /// <summary>
        /// Fetches the config from the server and saves it; on failure the current config stays.
        /// The callback runs either way.
        /// </summary>
        public static void RetrieveConfig(Action callback)
        {
            Server.CloudCall<Dictionary<string, object>>(_CONFIG_FUNCTION, new Dictionary<string, object>(), (result, config) =>
            {
                if (result.isSuccessful && config != null)
                {
                    PlayerPrefs.SetString(_CONFIG_KEY, JsonConvert.SerializeObject(config));
                    PlayerPrefs.SetString(_FETCH_TIME_KEY, DateTime.UtcNow.ToString("o", CultureInfo.InvariantCulture));
                    PlayerPrefs.Save();
                }
                callback();
            });
        }

        /// <summary>
        /// True when this build is older than the config's minimum version, so it must be updated.
        /// </summary>
        public static bool VersionUpdateCheck()
        {
            return CompareVersions(Version.GetVersionInfo().version, Config.MinimumVersion) < 0;
        }

        /// <summary>
        /// Compares dotted version numbers part by part; a missing part counts as 0, so "1.2" equals
        /// "1.2.0" and is below "1.10".
        /// </summary>
        private static int CompareVersions(string a, string b)
        {
            string[] partsA = a.Split('.');
            string[] partsB = b.Split('.');
            int length = Math.Max(partsA.Length, partsB.Length);

            for (int i = 0; i < length; i++)
            {
                int partA = i < partsA.Length ? int.Parse(partsA[i], CultureInfo.InvariantCulture) : 0;
                int partB = i < partsB.Length ? int.Parse(partsB[i], CultureInfo.InvariantCulture) : 0;
                if (partA != partB)
                {
                    return partA.CompareTo(partB);
                }
            }
            return 0;
        }
    }
}
