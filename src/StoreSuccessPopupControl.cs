/*
 * On opening, writes the product's name from the owning StoreSuccessPopup into the text. The text
 * is left unchanged if the field or the popup is missing.
 */
using UnityEngine;
using UnityEngine.UI;
using UserInterface.System;

public class StoreSuccessPopupControl : PopupControl
{
	[SerializeField]
	private Text _goldDisplay;

	public override void BeginPopup()
	{
		base.BeginPopup();

		if (_goldDisplay == null)
		{
			return;
		}

		StoreSuccessPopup popup = GetPopup<StoreSuccessPopup>();

		if (popup == null)
		{
			return;
		}

		_goldDisplay.text = popup.ProductData.product.name;
	}
}
