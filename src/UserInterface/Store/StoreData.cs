using System.Collections.Generic;
using Purchasing;

namespace UserInterface.Store
{
	/// <summary>
	/// What a store popup lists: its products, the currency they are shown in and the store's type.
	/// </summary>
	public class StoreData
	{
		public List<Product> products;
		public Currency currency;
		public StoreType type;
		public bool showDeals;
	}
}
