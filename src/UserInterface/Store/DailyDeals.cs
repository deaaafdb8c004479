using System.Collections.Generic;
using Purchasing;

namespace UserInterface.Store
{
	/// <summary>
	/// Each day one consumable sold for acorns is sold at half price; the product is picked by the
	/// day, so it changes at midnight UTC and the previous one gets its price back.
	/// </summary>
	public static class DailyDeals
	{
		private static Product _discounted;
		private static int _fullPrice;

		public static void ApplyDailyDiscounts()
		{
			List<Product> candidates = new List<Product>();
			foreach (Product product in ProductList.AllProducts.Values)
			{
				if (product is ConsumableProduct && product.GetDefaultCurrency() == Currency.Acorn)
				{
					candidates.Add(product);
				}
			}

			if (_discounted != null)
			{
				_discounted.prices[Currency.Acorn] = _fullPrice;
				_discounted = null;
			}

			if (candidates.Count == 0)
			{
				return;
			}

			int day = (int)(global::System.DateTime.UtcNow - global::System.DateTime.MinValue).TotalDays;
			_discounted = candidates[day % candidates.Count];
			_fullPrice = _discounted.prices[Currency.Acorn];
			_discounted.prices[Currency.Acorn] = _fullPrice / 2;
		}
	}
}
