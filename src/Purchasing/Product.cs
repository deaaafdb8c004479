/*
 * Base for store items: holds an id, a localization term for the name, a consumable flag and a
 * price per accepted currency, and answers price queries from that table. Subclasses supply Apply
 * to grant the item and may override the consumed state, the price text and the success popup,
 * which LoadSuccessImage fetches from the StoreSuccess resources folder.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Purchasing
{
    public abstract class Product
    {
        public string id;

        public string storeId;

        public string name;

        public bool isConsumable;

        /// <summary>
        /// One entry per currency the item can be bought with; a missing key means that currency is
        /// not accepted.
        /// </summary>
        public Dictionary<Currency, int> prices;

        /// <summary>
        /// Percent off the listed prices on these days of the week; null when never discounted.
        /// </summary>
        public Dictionary<System.DayOfWeek, int> dailyDiscounts;

        public Product()
        {
        }

        public Product(string id, string name, bool isConsumable, Dictionary<Currency, int> prices)
        {
            this.id = id;
            this.name = name;
            this.isConsumable = isConsumable;
            this.prices = prices;
        }

        public virtual string GetDisplayName()
        {
            // The name field is a localization term and is looked up rather than shown as is.
            return I2.Loc.ScriptLocalization.Get(name, false);
        }

        public virtual string GetProductName()
        {
            return GetDisplayName();
        }

        public virtual string GetPrice()
        {
            return string.Empty;
        }

        public Currency GetDefaultCurrency()
        {
            if (prices == null || prices.Count == 0)
            {
                return Currency.None;
            }
            // Picks whichever key the dictionary enumerates first; Dictionary does not guarantee
            // that order.
            return prices.Keys.FirstOrDefault();
        }

        public virtual bool IsConsumed()
        {
            return false;
        }

        public bool IsPurchasable(Currency currency)
        {
            return prices != null && prices.ContainsKey(currency);
        }

        public virtual int Price(Currency currency)
        {
            if (!IsPurchasable(currency))
            {
                // Unknown currencies yield int.MaxValue rather than throwing from the dictionary
                // lookup.
                return int.MaxValue;
            }
            return prices[currency];
        }

        public abstract void Apply();

        public virtual GameObject SuccessPopupImage()
        {
            return null;
        }

        public virtual string GetPrice(Currency currency)
        {
            if (!IsPurchasable(currency))
            {
                return string.Empty;
            }
            // Ad-paid items show a localized watch-ad label instead of a number.
            if (currency == Currency.Advertisment)
            {
                return I2.Loc.ScriptLocalization.Get("GSTORE_WatchAd", false);
            }
            if (currency == Currency.Money)
            {
                return Price(currency).ToString();
            }
            // Other currencies defer to the parameterless overload, which is empty here unless a
            // subclass overrides it.
            return GetPrice();
        }

        protected GameObject LoadSuccessImage(string resource)
        {
            return Resources.Load<GameObject>(string.Format("StoreSuccess/{0}", resource));
        }

        public virtual void SetPrice(string price)
        {
        }
    }
}
