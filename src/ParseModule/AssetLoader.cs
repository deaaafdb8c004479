using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace ParseModule
{
    /// <summary>
    /// Opens bundles from their copies on disk (&lt;bundle&gt;.unity3d) and loads their assets. A bundle of
    /// this build is a JSON object naming each asset and its UnityEngine type; the assets themselves
    /// ship in Resources under their names. Open bundles stay in the memory pool until it is cleared.
    /// </summary>
    public static class AssetLoader
    {
        private static readonly Dictionary<string, Dictionary<string, string>> _memoryPool =
            new Dictionary<string, Dictionary<string, string>>();

        public static void Load<T>(string assetPath, string bundleName, Action<T> callback) where T : Object
        {
            T asset = Load<T>(assetPath, bundleName);
            if (callback != null) callback(asset);
        }

        /// <summary>
        /// assetPath is lowercase. An asset in no bundle is loaded from Resources by that name.
        /// </summary>
        public static T Load<T>(string assetPath, string bundleName) where T : Object
        {
            Dictionary<string, string> bundle = Open(bundleName);
            if (bundle != null)
            {
                foreach (string assetName in bundle.Keys)
                {
                    if (assetName.ToLower() == assetPath)
                        return Resources.Load<T>(assetName);
                }
            }
            return Resources.Load<T>(assetPath);
        }

        public static void Load(string bundleName, Action<Object[]> callback)
        {
            Object[] assets = Load(bundleName);
            if (callback != null) callback(assets);
        }

        /// <summary>
        /// Every asset of the bundle, each as its listed type; none when the bundle is not on disk.
        /// </summary>
        public static Object[] Load(string bundleName)
        {
            var assets = new List<Object>();
            Dictionary<string, string> bundle = Open(bundleName);
            if (bundle != null)
            {
                foreach (KeyValuePair<string, string> asset in bundle)
                {
                    Type type = typeof(Object).Assembly.GetType("UnityEngine." + asset.Value) ?? typeof(Object);
                    Object loaded = Resources.Load(asset.Key, type);
                    if (loaded != null) assets.Add(loaded);
                }
            }
            return assets.ToArray();
        }

        /// <summary>
        /// Closes every open bundle, so the next load reads it from disk again. Assets already
        /// loaded stay usable either way, so unloadAllLoadedObjects changes nothing here.
        /// </summary>
        public static void ClearMemoryPool(bool unloadAllLoadedObjects)
        {
            _memoryPool.Clear();
        }

        private static Dictionary<string, string> Open(string bundleName)
        {
            if (string.IsNullOrEmpty(bundleName))
                return null;

            Dictionary<string, string> bundle;
            if (_memoryPool.TryGetValue(bundleName, out bundle))
                return bundle;

            // A bundle not copied to disk yet is read from the copy shipped in Resources.
            string fileName = bundleName + ".unity3d";
            TextAsset shipped = null;
            if (!FileIO.FileExists(fileName) && (shipped = Resources.Load<TextAsset>("AssetBundles/" + bundleName)) == null)
                return null;

            byte[] content = shipped != null ? shipped.bytes : FileIO.ReadFromDisk<byte[]>(fileName);
            bundle = FileIO.Deserialize<Dictionary<string, string>>(content, true);
            _memoryPool[bundleName] = bundle;
            return bundle;
        }
    }
}
