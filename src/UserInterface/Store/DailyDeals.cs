using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Purchasing;

namespace UserInterface.Store
{
	/// <summary>
	/// The store's daily discounts: a product whose data sets a discount for today's day of the week
	/// sells at that percent off its listed prices, and at its listed prices on the other days.
	/// </summary>
	public static class DailyDeals
	{
		// Each discounted product's listed prices, as its data gave them.
		private static readonly ConditionalWeakTable<Product, Dictionary<Currency, int>> _listed = new ConditionalWeakTable<Product, Dictionary<Currency, int>>();

		public static void ApplyDailyDiscounts()
		{
			foreach (Product product in ProductList.AllProducts.Values)
			{
				int percent;
				if (product.dailyDiscounts == null)
				{
					continue;
				}
				product.dailyDiscounts.TryGetValue(DateTime.Now.DayOfWeek, out percent);
				foreach (KeyValuePair<Currency, int> price in _listed.GetValue(product, p => new Dictionary<Currency, int>(p.prices)))
				{
					product.prices[price.Key] = price.Value * (100 - percent) / 100;
				}
			}
		}
	}
}
