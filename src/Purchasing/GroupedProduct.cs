/*
 * A one-time bundle: buying it records the deal as owned and applies each listed product, and
 * ProductList stops offering it once bought or expired.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace Purchasing
{
    /// <summary>
    /// A deal: several products sold together once, until it expires.
    /// </summary>
    public class GroupedProduct : UnlockableProduct
    {
        [JsonProperty("contents")]
        public List<string> Contents { get; private set; }

        /// <summary>
        /// Null when the deal never expires.
        /// </summary>
        [JsonProperty("expirationDate")]
        public DateTime? ExpirationDate { get; private set; }

        [JsonProperty("storeIcon")]
        private string _storeIcon;

        public override void Apply()
        {
            // Records the deal's own id, so IsConsumed turns true and OpenDeals drops it.
            base.Apply();
            for (int i = 0; i < Contents.Count; i++)
            {
                // Each content id must be a key of AllProducts; a missing one throws and skips the
                // remaining items.
                ProductList.AllProducts[Contents[i]].Apply();
            }
        }

        public GameObject GetStoreIcon()
        {
            return Resources.Load<GameObject>(_storeIcon);
        }

        public bool IsExpired()
        {
            // Compared with UtcNow, so the stored date is read as UTC.
            return ExpirationDate.HasValue && ExpirationDate.Value < DateTime.UtcNow;
        }
    }
}
