using System.Collections.Generic;
using Purchasing;
using UserInterface.System;

namespace UserInterface.Store
{
	/// <summary>
	/// The store popup, opened on one of its stores: gold (acorns), boosters, hints, lives or totem spins.
	/// </summary>
	public class StorePopup : Popup
	{
		private readonly StoreData _data;

		private StorePopup(StoreData data)
		{
			_data = data;
		}

		protected override string UiToLoad
		{
			get { return "StorePopup"; }
		}

		public override void Begin()
		{
			base.Begin();
			StorePopupControl control = GetControl<StorePopupControl>();
			if (control == null)
			{
				return;
			}
			control.Init(_data);
		}

		/// <summary>
		/// Acorns for money or an advert, with the adventure deals.
		/// </summary>
		public static void SpawnGoldStore(bool showNow = false)
		{
			Spawn(ProductList.AcornStoreProducts, Currency.Money, StoreType.Gold, true, showNow);
		}

		public static void SpawnBoosterStore()
		{
			Spawn(Consumables("hint", "life", "revealLocation"), Currency.Acorn, StoreType.Booster, false, false);
		}

		public static void SpawnHintStore(bool showNow)
		{
			Spawn(Consumables("hint"), Currency.Acorn, StoreType.Hint, false, showNow);
		}

		public static void SpawnLifeStore(bool showNow)
		{
			Spawn(Consumables("life"), Currency.Acorn, StoreType.Booster, false, showNow);
		}

		public static void SpawnTotemStore()
		{
			Spawn(Consumables("spinToken"), Currency.Acorn, StoreType.Totem, false, false);
		}

		private static void Spawn(List<Product> products, Currency currency, StoreType type, bool showDeals, bool showNow)
		{
			StoreData data = new StoreData
			{
				products = products,
				currency = currency,
				type = type,
				showDeals = showDeals
			};
			PopupMachine.Spawn(new StorePopup(data), showNow);
		}

		/// <summary>
		/// The consumables granting one of the given units, in definition order.
		/// </summary>
		private static List<Product> Consumables(params string[] units)
		{
			List<Product> products = new List<Product>();
			foreach (Product product in ProductList.AllProducts.Values)
			{
				ConsumableProduct consumable = product as ConsumableProduct;
				if (consumable != null && global::System.Array.IndexOf(units, consumable.Unit) >= 0)
				{
					products.Add(product);
				}
			}
			return products;
		}
	}
}
