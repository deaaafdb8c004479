using Newtonsoft.Json;
using UnityEngine;

namespace Purchasing
{
    /// <summary>
    /// A product bought any number of times, each purchase granting an amount of one good:
    /// "acorn", "hint", "life", "spinToken" or "reveal".
    /// </summary>
    public class ConsumableProduct : Product
    {
        private string _storePrice;

        [JsonProperty("unit")]
        public string Unit { get; private set; }

        [JsonProperty("amount")]
        public int Amount { get; private set; }

        public override void Apply()
        {
            switch (Unit)
            {
                case "acorn":
                    ParseModule.WalletController.Currency += Amount;
                    break;
                case "hint":
                    ParseModule.GameStateController.UpdateVirtualGoods(ParseModule.GameStateController.VirtualGoodType.Hint, Amount);
                    break;
                case "life":
                    ParseModule.GameStateController.UpdateVirtualGoods(ParseModule.GameStateController.VirtualGoodType.Life, Amount);
                    break;
                case "spinToken":
                    ParseModule.GameStateController.UpdateVirtualGoods(ParseModule.GameStateController.VirtualGoodType.SpinToken, Amount);
                    break;
                case "reveal":
                    ParseModule.GameStateController.UpdateVirtualGoods(ParseModule.GameStateController.VirtualGoodType.RevealLocation, Amount);
                    break;
            }
        }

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

        public override GameObject SuccessPopupImage()
        {
            return LoadSuccessImage(Unit);
        }
    }
}
