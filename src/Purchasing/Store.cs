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
            Action<bool, string> paid = (success, receipt) =>
            {
                if (success)
                {
                    product.Apply();
                }
                Finish(success ? PurchaseResult.Success : PurchaseResult.Failed, receipt, callback);
            };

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
                    paid(true, null);
                    break;
                case Currency.Money:
                    Biller.Purchase(product, paid);
                    break;
                case Currency.Advertisment:
                    Ads.AdVendor.Video.Show(watched => paid(watched, null));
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
