// Stands in for the billing SDK (Purchasing.Biller, BillerState, Restore): billing is ready, nothing is ever paid, restore finds nothing.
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
		public static BillerState State { get; private set; }

		/// <summary>
		/// Answers ready, with no store prices to assign.
		/// </summary>
		public static void Init(IEnumerable<Product> definitions, Action<BillerState, Dictionary<string, string>> onInit)
		{
			State = BillerState.Ready;
			onInit(State, new Dictionary<string, string>());
		}

		/// <summary>
		/// No store takes payment here, so every purchase answers unpaid.
		/// </summary>
		public static void Purchase(Product product, Action<bool, string> callback)
		{
			callback(false, null);
		}
	}

	public static class Restore
	{
		/// <summary>
		/// The restore completes having found no purchases.
		/// </summary>
		public static void RestorePurchases(Action onRestored)
		{
			onRestored();
		}
	}
}
