using System.Collections.Generic;

namespace ParseModule {
    /// <summary>
    /// The local user's acorns and durable purchases; each change is saved at once.
    /// </summary>
    public static class WalletController {
        public delegate void CurrencyUpdatedHandler(int currency);

        /// <summary>
        /// Raised with the new acorn count whenever it changes.
        /// </summary>
        public static event CurrencyUpdatedHandler CurrencyUpdatedEvent;

        public static LocalData.Wallet Wallet {
            get { return UserController.LocalUser.Wallet; }
        }

        /// <summary>
        /// Acorns held. Adding sets a larger value; a spend that would leave less than zero is refused
        /// and the count stays.
        /// </summary>
        public static int Currency {
            get { return Wallet.Currency; }
            set {
                if (value < 0) return;
                Wallet.Currency = value;
                UserController.Save(null, true, false);
                if (CurrencyUpdatedEvent != null) CurrencyUpdatedEvent(value);
            }
        }

        public static void AddDurablePurchase(string productId) {
            List<string> owned = Wallet.DurablePurchases;
            if (!owned.Contains(productId)) owned.Add(productId);
            UserController.Save(null, true, false);
        }
    }
}
