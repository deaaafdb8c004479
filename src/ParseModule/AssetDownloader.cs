using System;
using System.Collections.Generic;
using ParseModule.LocalData;

namespace ParseModule {
    /// <summary>
    /// Learns from the server which bundles exist, queues those that are newer than the copies on
    /// disk and whose trigger is met, downloads them one by one and records their assets in the
    /// library's catalogues. The progress fields are read by the download screens.
    /// </summary>
    public static class AssetDownloader {
        public static bool isInitialized;
        public static bool isDownloading;
        public static bool SkipDownload;

        /// <summary>
        /// Share of the queued bundles downloaded, 0 to 1.
        /// </summary>
        public static float overallProgress;

        /// <summary>
        /// Progress of the bundle being downloaded, 0 to 1.
        /// </summary>
        public static float segmentProgress;

        public static int completedSegments;
        public static string description = string.Empty;

        public static List<AssetMetaData> AssetDownloadQueue = new List<AssetMetaData>();

        private static List<AssetMetaData> _serverBundles = new List<AssetMetaData>();

        public static int TotalSegments { get; private set; }

        /// <summary>
        /// Fetches the server's bundle list; with download set, the bundles needed are then
        /// downloaded before the callback runs.
        /// </summary>
        public static void Init(Action callback, bool download) {
            Server.CloudCall<string>("GetAssetMetaData", new Dictionary<string, object>(), (result, json) => {
                if (result.isSuccessful) {
                    _serverBundles = FileIO.Deserialize<List<AssetMetaData>>(json);
                    isInitialized = true;
                }
                if (download && isInitialized) {
                    CheckForDownloads();
                    InitDownload(callback);
                }
                else if (callback != null) callback();
            });
        }

        /// <summary>
        /// Adds the bundle's assets to the asset and bundle catalogues; asset keys are lowercase.
        /// </summary>
        public static void RecordAssets(string bundleName, string[] assets) {
            var bundles = AssetLibrary.BundleCatalogue;
            bundles[bundleName.ToLower()] = new List<string>(assets);
            AssetLibrary.BundleCatalogue = bundles;

            var catalogue = AssetLibrary.AssetCatalogue;
            for (int i = 0; i < assets.Length; i++) {
                catalogue[assets[i].ToLower()] = bundleName.ToLower();
            }
            AssetLibrary.AssetCatalogue = catalogue;
        }

        /// <summary>
        /// Refills the download queue from the server's list and returns the products whose bundles
        /// were queued, with their trigger. Bundles held back by their trigger are kept as not
        /// downloaded.
        /// </summary>
        public static Dictionary<string, AssetTrigger.TriggerCondition> CheckForDownloads() {
            var triggered = new Dictionary<string, AssetTrigger.TriggerCondition>();
            var heldBack = new List<AssetMetaData>();
            AssetDownloadQueue = new List<AssetMetaData>();

            foreach (AssetMetaData bundle in _serverBundles) {
                if (AssetLibrary.BundleExists(bundle.bundleName) && bundle.lastUpdate <= AssetLibrary.LocalBundlesCached.lastUpdate)
                    continue;
                if (!bundle.trigger.IsMet()) {
                    heldBack.Add(bundle);
                    continue;
                }
                AssetDownloadQueue.Add(bundle);
                if (!string.IsNullOrEmpty(bundle.trigger.productId))
                    triggered[bundle.trigger.productId] = bundle.trigger.condition;
            }

            AssetLibrary.NonDownloadedBundles = heldBack;
            return triggered;
        }

        /// <summary>
        /// Downloads the queued bundles, then calls back; with nothing queued it calls back at once.
        /// </summary>
        public static void InitDownload(Action callback) {
            TotalSegments = AssetDownloadQueue.Count;
            completedSegments = 0;
            segmentProgress = 0f;
            isDownloading = TotalSegments > 0;
            DownloadNext(callback);
        }

        private static void DownloadNext(Action callback) {
            if (AssetDownloadQueue.Count == 0) {
                isDownloading = false;
                overallProgress = 1f;
                description = string.Empty;
                if (TotalSegments > 0) AssetLibrary.LocalBundlesCached = new AssetDownloaderData(DateTime.UtcNow);
                if (callback != null) callback();
                return;
            }

            AssetMetaData bundle = AssetDownloadQueue[0];
            description = bundle.bundleName;
            segmentProgress = 0f;
            var parameters = new Dictionary<string, object> { { "bundle", bundle.bundleName } };
            Server.CloudCall<string>("GetAssetBundle", parameters, (result, content) => {
                AssetDownloadQueue.RemoveAt(0);
                if (result.isSuccessful) {
                    FileIO.WriteToDisk(content, bundle.bundleName + ".unity3d");
                    RecordAssets(bundle.bundleName, bundle.assets.ToArray());
                }
                segmentProgress = 1f;
                completedSegments++;
                overallProgress = completedSegments / (float)TotalSegments;
                DownloadNext(callback);
            });
        }
    }
}
