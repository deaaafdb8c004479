using Purchasing;
using UnityEngine;
using UserInterface.System;

/// <summary>
/// Popup shown after a purchase with the name and success image of what was bought; the totem
/// variant counts up a reward packet.
/// </summary>
public class PurchaseSuccessPopup : Popup
{
    public PurchaseSuccessPopup(Product product)
    {
        ProductName = product.GetProductName();
        SuccessImg = product.SuccessPopupImage();
    }

    /// <summary>
    /// The totem variant, counting up the reward packet.
    /// </summary>
    public PurchaseSuccessPopup(string productName, GameObject successImg, TotemRewardPacket totemPacket)
    {
        ProductName = productName;
        SuccessImg = successImg;
        IsTotem = true;
        UsePacket = totemPacket != null;
        TotemPacket = totemPacket;
    }

    protected override string UiToLoad
    {
        get { return "PurchaseSuccessPopup"; }
    }

    public string ProductName { get; private set; }
    public GameObject SuccessImg { get; private set; }
    public bool IsTotem { get; private set; }
    public bool UsePacket { get; private set; }
    public TotemRewardPacket TotemPacket { get; private set; }
}
