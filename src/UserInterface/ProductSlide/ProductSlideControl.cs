using Purchasing;
using UnityEngine;
using UnityEngine.UI;
using UserInterface.Store;
using UserInterface.System;

namespace UserInterface.ProductSlide
{
	/// <summary>
	/// A store slide: the product's name and price, and its buy button.
	/// </summary>
	public class ProductSlideControl : MonoBehaviour
	{
		[SerializeField]
		private Text _nameText;

		[SerializeField]
		private Text _priceText;

		private ProductSlideData _data;

		/// <summary>
		/// A product not sold in the store's currency is shown and bought in its own.
		/// </summary>
		public void SetData(ProductSlideData data)
		{
			_data = data;
			if (!data.product.IsPurchasable(data.currency))
			{
				_data.currency = data.product.GetDefaultCurrency();
			}
			_nameText.text = data.product.GetDisplayName();
			_priceText.text = data.product.GetPrice(_data.currency);
		}

		/// <summary>
		/// Buy button. Gold bought shows the store success popup, anything else the purchase
		/// success popup; too few acorns opens the gold store.
		/// </summary>
		public void Purchase()
		{
			Purchasing.Store.Purchase(_data.product, _data.currency, (result, receipt) =>
			{
				if (result == PurchaseResult.InsufficientFunds)
				{
					StorePopup.SpawnGoldStore(true);
				}
				if (result != PurchaseResult.Success)
				{
					return;
				}
				if (_data.type == StoreType.Gold)
				{
					PopupMachine.Spawn(new StoreSuccessPopup(_data), true);
				}
				else
				{
					PopupMachine.Spawn(new PurchaseSuccessPopup(_data.product), true);
				}
			});
		}
	}
}
