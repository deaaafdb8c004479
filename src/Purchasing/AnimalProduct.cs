using Newtonsoft.Json;
using UnityEngine;

namespace Purchasing
{
    /// <summary>
    /// An animal for a path: the path's own animal, free and owned from the start, or a skin, owned
    /// once bought or won from a chest.
    /// </summary>
    public class AnimalProduct : UnlockableProduct
    {
        [JsonProperty("uniqueId")]
        public int UniqueId { get; private set; }

        [JsonProperty("path")]
        public int Path { get; private set; }

        public override bool IsConsumed()
        {
            return GetDefaultCurrency() == Currency.None || base.IsConsumed();
        }

        public string Animal()
        {
            return GetDisplayName();
        }

        public Sprite AnimalHead()
        {
            return Resources.Load<Sprite>(string.Format("AnimalHead_{0}", UniqueId));
        }
    }
}
