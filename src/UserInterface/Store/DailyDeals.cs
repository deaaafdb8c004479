namespace UserInterface.Store
{
	/// <summary>
	/// The store's daily discounts. The product data defines none, so prices stay as listed.
	/// </summary>
	public static class DailyDeals
	{
		public static void ApplyDailyDiscounts()
		{
		}
	}
}
