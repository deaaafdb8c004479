using System;

namespace Purchasing
{
    /// <summary>
    /// Takes payment for a product and applies it. Acorns come from the wallet, money goes through
    /// the biller and an advert through the ad vendor; the callback gets the result and the receipt
    /// (null unless the biller gave one).
    /// </summary>
    public static class Store
    {
        public static void Purchase(Product product, Action<PurchaseResult, string> callback)
        {
            Purchase(product, product.GetDefaultCurrency(), callback);
        }

        public static void Purchase(Product product, Currency currency, Action<PurchaseResult, string> callback)
        {
            switch (currency)
            {
                case Currency.Acorn:
                    int price = product.Price(currency);
                    if (ParseModule.WalletController.Currency < price)
                    {
                        Finish(PurchaseResult.InsufficientFunds, null, callback);
                        return;
                    }
                    ParseModule.WalletController.Currency -= price;
                    product.Apply();
                    Finish(PurchaseResult.Success, null, callback);
                    break;
                case Currency.Money:
                    Biller.Purchase(product, (paid, receipt) =>
                    {
                        if (!paid)
                        {
                            Finish(PurchaseResult.Failed, null, callback);
                            return;
                        }
                        product.Apply();
                        Finish(PurchaseResult.Success, receipt, callback);
                    });
                    break;
                case Currency.Advertisment:
                    Ads.AdVendor.Video.Show(watched =>
                    {
                        if (!watched)
                        {
                            Finish(PurchaseResult.Failed, null, callback);
                            return;
                        }
                        product.Apply();
                        Finish(PurchaseResult.Success, null, callback);
                    });
                    break;
                default:
                    Finish(PurchaseResult.Failed, null, callback);
                    break;
            }
        }

        private static void Finish(PurchaseResult result, string receipt, Action<PurchaseResult, string> callback)
        {
            if (callback != null)
            {
                callback(result, receipt);
            }
        }
    }
}
