namespace Purchasing
{
    /// <summary>
    /// A product bought once; owning it is a durable purchase kept in the wallet.
    /// </summary>
    public abstract class UnlockableProduct : Product
    {
        private string _storePrice;

        public override bool IsConsumed()
        {
            return ParseModule.WalletController.Wallet.DurablePurchases.Contains(id);
        }

        public override void Apply()
        {
            ParseModule.WalletController.AddDurablePurchase(id);
        }

        /// <summary>
        /// Money prices show the store's localised price once the biller has assigned it.
        /// </summary>
        public override string GetPrice()
        {
            Currency currency = GetDefaultCurrency();
            if (currency == Currency.Money && !string.IsNullOrEmpty(_storePrice))
            {
                return _storePrice;
            }
            return currency == Currency.None ? string.Empty : Price(currency).ToString();
        }

        public override void SetPrice(string price)
        {
            _storePrice = price;
        }
    }
}
