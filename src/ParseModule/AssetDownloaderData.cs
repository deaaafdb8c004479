using System;

namespace ParseModule {
    /// <summary>
    /// When the bundles on disk were last brought up to date.
    /// </summary>
    public class AssetDownloaderData {
        public DateTime lastUpdate;

        public AssetDownloaderData() {
        }

        public AssetDownloaderData(DateTime lastUpdate) {
            this.lastUpdate = lastUpdate;
        }
    }
}
