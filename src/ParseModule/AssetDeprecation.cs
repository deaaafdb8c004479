using System;
using System.Collections.Generic;
using UnityEngine;

namespace ParseModule
{
    /// <summary>
    /// Drops the asset bundles of an earlier version of the app: after an update the catalogues and
    /// the bundles held in memory are cleared, so the library caches this build's bundles again.
    /// </summary>
    public static class AssetDeprecation
    {
        private const string _VERSION_KEY = "AssetVersion";

        public static void CheckBundles()
        {
            string version = Version.GetVersionInfo().version;
            if (PlayerPrefs.GetString(_VERSION_KEY) == version)
            {
                return;
            }

            AssetLibrary.ClearBundleMemoryPool();
            AssetLibrary.AssetCatalogue = new Dictionary<string, string>();
            AssetLibrary.BundleCatalogue = new Dictionary<string, List<string>>();
            AssetLibrary.LocalBundlesCached = new AssetDownloaderData { lastUpdate = DateTime.MinValue };

            PlayerPrefs.SetString(_VERSION_KEY, version);
            PlayerPrefs.Save();
        }
    }
}
