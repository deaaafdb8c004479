using Purchasing;
using UserInterface.System;

/// <summary>
/// Popup offering one deal, with its price and the time left.
/// </summary>
public class QuickplayDealPopup : Popup
{
    private readonly Product _product;

    public QuickplayDealPopup(Product product)
    {
        _product = product;
    }

    protected override string UiToLoad
    {
        get { return "QuickplayDealPopup"; }
    }

    public override void Begin()
    {
        base.Begin();
        QuickplayDealPopupControl control = GetControl<QuickplayDealPopupControl>();
        if (control == null)
        {
            return;
        }
        control.Init(_product);
    }
}
