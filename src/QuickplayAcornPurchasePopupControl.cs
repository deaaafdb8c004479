/*
 * Confirmation popup for a quickplay acorn purchase: it fills its text from the popup's product,
 * and Confirm runs the popup's callback before closing, while Cancel and Escape just close.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuickplayAcornPurchasePopupControl : AnimatedPopupControl
{
    [SerializeField] private Text _mainText; 

    public override void BeginPopup()
    {
        base.BeginPopup();
        if (_mainText == null) return;
        var popup = GetPopup<QuickplayAcornPurchasePopup>();
        if (popup == null)
        {
            _mainText.text = string.Empty;
            return;
        }

        // Rich text markup is stripped so the name goes into the localized template as plain text,
        // with the name as {0} and the price as {1}.
        string name = popup.DisplayProduct.GetDisplayName();
        name = name.RichToPlainText();
        string price = popup.DisplayProduct.GetPrice();

        _mainText.text = string.Format(I2.Loc.ScriptLocalization.Get("QPCONFIRM_SubText"), name, price);
    }

    public void Confirm()
    {
        if (IsAnimating) return;
        var popup = GetPopup<QuickplayAcornPurchasePopup>();
        if (popup == null) return;
        popup.Callback();
        Close();
    }

    public void Cancel()
    {
        if (IsAnimating) return;
        Close();
    }

    public override void Escape()
    {
        Cancel();
    }
}
