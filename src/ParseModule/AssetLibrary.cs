/*
 * Tracks which bundle holds each asset and which assets each bundle holds. These catalogues are
 * read lazily from disk into static fields and written back whenever a setter replaces one.
 * Initialize compares the build's version time with a cached timestamp. When the build is newer,
 * it copies the bundles shipped in Resources to disk, records their assets, stores the new
 * timestamp, and then starts the downloader or runs the callback. Load calls lowercase the name,
 * find its bundle through the asset catalogue, and hand both to AssetLoader.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ParseModule
{
    /// <summary>
    /// Manages the resident asset content used by host
    /// Responsibilities include: loading files from disk, instantiating, and saving to memory
    /// The Asset downloader will use this to merge downloaded contend with existing content
    /// </summary>
    public static class AssetLibrary
    {
        /// <summary>
        /// Each field is null until its first get and cached afterwards.
        /// </summary>
        private static Dictionary<string, string> _assetCatalogue;
        private static Dictionary<string, List<string>> _bundleCatalogue;
        private static List<LocalData.AssetMetaData> _nonDownloadedBundles;
        private static Dictionary<string, List<string>> _resourceBundleCatalogue;
        private static AssetDownloaderData _localBundlesCached;


        public static Dictionary<string, string> AssetCatalogue
        {
            get {
                // The first get reads "AssetCatalogue" from disk, or falls back to an empty
                // dictionary that isn't written until the setter runs. Keys are asset names and
                // values are bundle names.
                return _assetCatalogue ?? 
                       (_assetCatalogue = RetrieveFile("AssetCatalogue", new Dictionary<string, string>()));
            }
            set {
                _assetCatalogue = value;
                FileIO.WriteToDisk(FileIO.Serialize(_assetCatalogue), "AssetCatalogue");
            }
        }

        public static Dictionary<string, List<string>> BundleCatalogue
        {
            get {
                // Keys are bundle names and values are the names of the assets each bundle
                // contains.
                return _bundleCatalogue ?? 
                       (_bundleCatalogue = RetrieveFile("BundleCatalogue", new Dictionary<string, List<string>>()));
            }
            set {
                _bundleCatalogue = value;
                FileIO.WriteToDisk(FileIO.Serialize(_bundleCatalogue), "BundleCatalogue");
            }
        }

        public static List<LocalData.AssetMetaData> NonDownloadedBundles
        {
            get {
                // The getter never reads the saved file. It starts as an empty list until
                // something assigns it.
                return _nonDownloadedBundles ?? 
                       (_nonDownloadedBundles = new List<LocalData.AssetMetaData>());
            }
            set {
                _nonDownloadedBundles = value;
                FileIO.WriteToDisk(FileIO.Serialize(value), "NonDownloadedBundles");
            }
        }

        public static Dictionary<string, List<string>> ResourceBundleCatalogue
         {
             get {
                 // Built from a Resources text asset, or empty when that asset is absent, since a
                 // missing Unity object converts to false. Once cached, later loads of the asset
                 // go unused.
                 var resourceBundleCatalogueAsset = Resources.Load<TextAsset>("ResourceBundleCatalogue");
                 return _resourceBundleCatalogue ?? 
                        (_resourceBundleCatalogue = resourceBundleCatalogueAsset
                            ? FileIO.Deserialize<Dictionary<string, List<string>>>(resourceBundleCatalogueAsset.bytes)
                            : new Dictionary<string, List<string>>());
             }
         }
         
         public static AssetDownloaderData LocalBundlesCached
         {
             get { 
                 // The fallback lastUpdate of DateTime.MinValue makes any build time count as
                 // newer when there is no cache file, so the first run always caches local
                 // bundles.
                 return _localBundlesCached ?? 
                        (_localBundlesCached = RetrieveFile<AssetDownloaderData>(
                            "LocalBundlesCached", 
                            new AssetDownloaderData { lastUpdate = DateTime.MinValue })); }
             set {
                 _localBundlesCached = value;
                 FileIO.WriteToDisk(FileIO.Serialize(_localBundlesCached), "LocalBundlesCached");
             }
         }
        

        private static T RetrieveFile<T>(string fileName, T fallBackFile)
        {
            // The file is read as a string and then deserialized. If no file exists the fallback
            // is returned.
            return FileIO.FileExists(fileName) 
               ? FileIO.Deserialize<T>(FileIO.ReadFromDisk<string>(fileName)) 
               : fallBackFile;
        }


        /// <summary>
        /// Kicks off the routine to manage and set up bundles for local/downloaded assets
        /// </summary>
        public static void Initialize(Action callback)
        {
            if (Log.Validate(Log.Type.Server, Log.Verbosity.Entry))
                Debug.Log("AssetDownloader - Initialize");
            
            // Convert.ToDateTime parses with the current culture and throws FormatException on a
            // string it can't parse.
            var buildTime = Convert.ToDateTime(Version.GetVersionInfo().versionTime);
            
            //new build time is greater than old (cached) build time - update cache
            if (buildTime.ToUniversalTime() > LocalBundlesCached.lastUpdate)
            {
                // The UTC timestamp is stored after the copy, so the next launch of the same build
                // skips this branch. Here the downloader starts whenever the server is reachable;
                // SkipDownload is consulted only on the path without a refresh.
                CacheLocalBundles(() => {
                                      LocalBundlesCached = new AssetDownloaderData(buildTime.ToUniversalTime());
                                      if (Reachability.IsServerReachable) AssetDownloader.Init(callback, true);                                      
                                      else if (callback != null) callback();                                 
                                  });
            }
            else if (Reachability.IsServerReachable && !AssetDownloader.SkipDownload) AssetDownloader.Init(callback, true);
            else if (callback != null) callback();      
        }


        /// <summary>
        /// Store local asset bundle info into a cached file in memory so we have fast access to it
        /// </summary>
        private static void CacheLocalBundles(Action callback)
        {
            if (Log.Validate(Log.Type.Server, Log.Verbosity.Entry))
                Debug.Log("AssetDownloader - CacheLocalBundles");

            // Each key needs a TextAsset at "AssetBundles/<name>", whose bytes are written to disk
            // as "<name>.unity3d". If that asset is missing, reading .bytes throws a
            // NullReferenceException.
            var bundleNames = new List<string>(ResourceBundleCatalogue.Keys);
            for (var i = 0; i < bundleNames.Count; i++)
            {
                var localBundle = Resources.Load<TextAsset>("AssetBundles/" + bundleNames[i]);
                FileIO.WriteToDisk(localBundle.bytes, bundleNames[i] + ".unity3d");

                List<string> assetList;
                // A bundle without an asset list is still written to disk but records no assets.
                ResourceBundleCatalogue.TryGetValue(bundleNames[i], out assetList);
                if (assetList != null)
                    AssetDownloader.RecordAssets(bundleNames[i], assetList.ToArray());
            }
            if (callback != null) callback();
        }


        /// <summary>
        /// Retrieves asset from library
        /// If asset hasn't been loaded it will sync a bundle from disk and load it into memory
        /// </summary>
        public static void Load<T>(string assetToLoad, Action<T> callback) where T : UnityEngine.Object
        {
            // An unknown asset yields a null bundle name, which is passed on to AssetLoader
            // unchanged.
            var finalAssetPathLookup = assetToLoad.ToLower();
            var bundleName           = GetBundleName(finalAssetPathLookup);
            
            AssetLoader.Load(finalAssetPathLookup, bundleName, callback);
        }

        public static T Load<T>(string assetToLoad) where T : UnityEngine.Object
        {
            var finalAssetPathLookup = assetToLoad.ToLower();
            var bundleName           = GetBundleName(finalAssetPathLookup);

            return AssetLoader.Load<T>(finalAssetPathLookup, bundleName);
        }
        
        public static void Load(string bundleName, Action<UnityEngine.Object[]> callback)
        {
            // The bundle overloads skip the asset catalogue and lowercase only the bundle name.
            AssetLoader.Load(bundleName.ToLower(), callback);  
        }
        
        public static UnityEngine.Object[] Load(string bundleName)
        {
            return AssetLoader.Load(bundleName.ToLower());   
        }      
		
        /// <summary>
        /// Called whenever memory is low or a complete version change has happened
        /// </summary>
        public static void ClearBundleMemoryPool()
        {
            if (Log.Validate(Log.Type.Server, Log.Verbosity.Entry))
                Debug.Log("AssetLibrary - ClearBundleCache");

            AssetLoader.ClearMemoryPool(false);

        }


        /// <summary>
        /// Returns a list of names of all the assets in the specified bundle
        /// </summary>
        public static List<string> GetBundleContentNames(string bundleName)
        {
            List<string> bundle;
            // Returns the catalogue's own list, so changes to it change the cached catalogue. The
            // name is used as given, not lowercased, unlike BundleExists.
            if (BundleCatalogue.TryGetValue(bundleName, out bundle))
                return bundle;
            
            if (Log.Validate(Log.Type.Server, Log.Verbosity.Warning))
                Debug.Log("AssetLibrary - GetBundleContentNames: A bundle with that name does not exist.");
            return new List<string>();
        }


        /// <summary>
        /// Returns the number of assets in the specified bundle
        /// </summary>
        public static int GetBundleContentCount(string bundleName)
        {
            List<string> bundle;
            if (BundleCatalogue.TryGetValue(bundleName, out bundle))
                return bundle.Count;

            if (Log.Validate(Log.Type.Server, Log.Verbosity.Warning))
                Debug.Log("AssetLibrary - GetBundleContentCount: A bundle with that name does not exist.");
            return 0;
        }

        public static bool AssetExists(string assetName)
        {
            // Lookups use the lowercased name.
            return AssetCatalogue.ContainsKey(assetName.ToLower());
        }

        public static bool BundleExists(string bundleName)
        {
            return BundleCatalogue.ContainsKey(bundleName.ToLower());
        }

        private static string GetBundleName(string assetName)
        {
            string bundleName;
            // On a miss TryGetValue leaves bundleName null. The error is logged only when error
            // verbosity is enabled, and null is still returned.
            if (!AssetCatalogue.TryGetValue(assetName, out bundleName) && Log.Validate(Log.Type.Server, Log.Verbosity.Error))
                Debug.LogError("Bundle Load Error : Error loading asset bundle, no bundle found containing: " + assetName);
            return bundleName;
        }

        
        /// <summary>
        /// Query to see if there is any assets that require syncing from the server
        /// </summary>
        public static bool IsDownloadRequired()
        {
            // The product ids are discarded.
            Dictionary<string, AssetTrigger.TriggerCondition> productIDs;
            return IsDownloadRequired(out productIDs);
        }

        /// <summary>
        /// Query to see if there is any assets that require syncing from the server
        /// </summary>
        public static bool IsDownloadRequired(out Dictionary<string, AssetTrigger.TriggerCondition> productIds)
        {
            if (Log.Validate(Log.Type.Server, Log.Verbosity.Entry))
                Debug.Log("AssetLibrary - IsDownloadRequired");
            
            // The product-id dictionary is always assigned. An unreachable server returns false.
            // An uninitialised downloader returns true without checking. Otherwise the result
            // depends on the queue filled by CheckForDownloads.
            if (!Reachability.IsServerReachable) {
                productIds = new Dictionary<string, AssetTrigger.TriggerCondition>();
                return false;
            }

            if (!AssetDownloader.isInitialized) {
                productIds = new Dictionary<string, AssetTrigger.TriggerCondition>();
                return true;
            }
            
            productIds = AssetDownloader.CheckForDownloads();
            return AssetDownloader.AssetDownloadQueue.Count > 0;
        }
        
        /// <summary>
        /// Downloads all valid bundles then fires its initialize routine
        /// which handles assigning assets to downloaded bundles.
        /// </summary>
        public static void Download(Action callback)
        {
            if (Log.Validate(Log.Type.Server, Log.Verbosity.Entry))
                Debug.Log("AssetLibrary - Download");
            
            // The downloader performs the download and runs the callback.
            AssetDownloader.InitDownload(callback);
        }
    }
}
