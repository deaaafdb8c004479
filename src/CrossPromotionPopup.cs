/*
 * Popup that loads the CrossPromotionPopup UI and carries the promotion GameObject passed in,
 * returned unchanged by GetPromotion.
 */
using ParseModule;
using UnityEngine;
using UserInterface.System;

public class CrossPromotionPopup : Popup
{
    private GameObject _promotion;


    public CrossPromotionPopup(GameObject promotion)
        : base()
    {
        _promotion = promotion;
    }
    protected override string UiToLoad { get { return "CrossPromotionPopup"; } }


    public GameObject GetPromotion()
    {
        return _promotion;
    }
}
