/*
 * Popup that loads the LifePopup UI and records whether it was opened as part of a purchase flow,
 * which defaults to false.
 */
using UserInterface.Store;
using UserInterface.System;

public class LifePopup : Popup
{
    public LifePopup(bool purchaseFlow = false)
    {
        IsPurchaseFlow = purchaseFlow;
    }
    
	protected override string UiToLoad
	{
		get { return "LifePopup"; }
	}

    public bool IsPurchaseFlow { get; private set; }
}
