using System;
using Newtonsoft.Json;
using ParseModule;
using UnityEngine;

namespace Purchasing
{
    /// <summary>
    /// A product bought any number of times, each purchase granting an amount of one good:
    /// "acorn" or a GameStateController.VirtualGoodType ("hint", "life", "spinToken", "revealLocation").
    /// </summary>
    public class ConsumableProduct : Product
    {
        [JsonProperty("unit")]
        public string Unit { get; private set; }

        [JsonProperty("amount")]
        public int Amount { get; private set; }

        public override void Apply()
        {
            if (Unit == "acorn")
            {
                WalletController.Currency += Amount;
                return;
            }
            GameStateController.UpdateVirtualGoods((GameStateController.VirtualGoodType)Enum.Parse(typeof(GameStateController.VirtualGoodType), Unit, true), Amount);
        }

        /// <summary>
        /// Shown for the acorn price; a money price shows through Product.GetPrice(Currency).
        /// </summary>
        public override string GetPrice()
        {
            return Price(Currency.Acorn).ToString();
        }

        public override GameObject SuccessPopupImage()
        {
            return LoadSuccessImage(Unit);
        }
    }
}
