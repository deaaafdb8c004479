namespace ParseModule {
    /// <summary>
    /// What must hold before a bundle on the server is downloaded: nothing, or that the player owns
    /// the named product.
    /// </summary>
    public class AssetTrigger {
        public enum TriggerCondition {
            Always,
            Purchased
        }

        public TriggerCondition condition;

        public string productId;

        public bool IsMet() {
            return condition != TriggerCondition.Purchased || WalletController.Wallet.DurablePurchases.Contains(productId);
        }
    }
}
