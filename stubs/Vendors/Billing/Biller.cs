// Stands in for the billing SDK (Purchasing.Biller, BillerState, Restore): billing is ready, nothing is paid unless a test pays, restore finds nothing.
using System;
using System.Collections.Generic;

namespace Purchasing
{
	public enum BillerState
	{
		Uninitialised,
		Ready
	}

	public static class Biller
	{
		private static readonly List<string> _paid = new List<string>();

		public static BillerState State { get; private set; }

		/// <summary>
		/// Answers ready, with no store prices to assign.
		/// </summary>
		public static void Init(IEnumerable<Product> definitions, Action<BillerState, Dictionary<string, string>> onInit)
		{
			State = BillerState.Ready;
			if (onInit != null)
			{
				onInit(State, new Dictionary<string, string>());
			}
		}

		/// <summary>
		/// Answers unpaid, unless a test has paid for this product first with SetPaid.
		/// </summary>
		public static void Purchase(Product product, Action<bool, string> callback)
		{
			bool paid = _paid.Remove(product.storeId);
			if (callback != null)
			{
				callback(paid, paid ? "test-receipt-" + product.storeId : null);
			}
		}

		/// <summary>
		/// For tests only, nothing in the game calls it: the next purchase of this store id is paid.
		/// </summary>
		public static void SetPaid(string storeId)
		{
			_paid.Add(storeId);
		}
	}

	public static class Restore
	{
		/// <summary>
		/// The restore completes having found no purchases.
		/// </summary>
		public static void RestorePurchases(Action onRestored)
		{
			if (onRestored != null)
			{
				onRestored();
			}
		}
	}
}
