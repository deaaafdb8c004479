/*
 * Popup that carries the bought product's slide data and loads the "StoreSuccessPopup" UI.
 */
using UserInterface.System;

public class StoreSuccessPopup : Popup
{
	public StoreSuccessPopup(ProductSlideData data)
	{
		ProductData = data;
	}

	protected override string UiToLoad
	{
		get
		{
			return "StoreSuccessPopup";
		}
	}

	public ProductSlideData ProductData { get; private set; }
}
