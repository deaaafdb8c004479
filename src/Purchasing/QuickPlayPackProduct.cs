using Newtonsoft.Json;

namespace Purchasing
{
    /// <summary>
    /// One sub-pack of a quickplay pack. PackIndex is the index its level files are named by
    /// (level_F_PackIndex_level); Pack and SubPack place it in the pack list.
    /// </summary>
    public class QuickPlayPackProduct : UnlockableProduct
    {
        [JsonProperty("packIndex")]
        public int PackIndex { get; private set; }

        [JsonProperty("pack")]
        public int Pack { get; private set; }

        [JsonProperty("subPack")]
        public int SubPack { get; private set; }

        [JsonProperty("levels")]
        public int Levels { get; private set; }

        [JsonProperty("gridSize")]
        public string GridSize { get; private set; }

        [JsonProperty("description")]
        public string Description { get; private set; }

        /// <summary>
        /// Total stars at which the sub-pack opens without being bought; 0 means it must be bought.
        /// </summary>
        [JsonProperty("starRequirement")]
        public int StarRequirement { get; private set; }

        [JsonProperty("comingSoon")]
        public bool ComingSoon { get; private set; }
    }
}
