using System;
using System.Collections.Generic;

namespace ParseModule.LocalData {
    /// <summary>
    /// A bundle as the server lists it: its name, when it last changed, the assets it holds and what
    /// triggers its download.
    /// </summary>
    public class AssetMetaData {
        public string bundleName;
        public DateTime lastUpdate;
        public List<string> assets = new List<string>();
        public AssetTrigger trigger = new AssetTrigger();
    }
}
