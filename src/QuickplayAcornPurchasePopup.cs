/*
 * Popup that holds a product to display and an optional action. Callback runs that action, and
 * does nothing when the action is null.
 */
using System;
using Purchasing;
using UserInterface.System;

public class QuickplayAcornPurchasePopup : Popup
{
	private Action _callback;

	protected override string UiToLoad
	{
		get { return "QuickplayAcornPurchasePopup"; }
	}

	public Product DisplayProduct
	{
		get;
		private set;
	}
	
	public QuickplayAcornPurchasePopup(Product product, Action callback)
	{
		DisplayProduct = product;
		_callback = callback;
	}
	
	public void Callback()
	{
		if(_callback != null)
		{
			_callback();
		}
	}
}
