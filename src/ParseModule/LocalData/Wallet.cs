using System;
using System.Collections.Generic;

namespace ParseModule.LocalData {
    /// <summary>
    /// The player's acorns and the ids of the durable products they own.
    /// </summary>
    [Serializable]
    public class Wallet {
        public int Currency;

        public List<string> DurablePurchases = new List<string>();
    }
}
