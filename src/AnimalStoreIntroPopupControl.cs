using UnityEngine;
using UnityEngine.UI;
using I2.Loc;
using UserInterface.Store;
using UserInterface.System;
using ParseModule;
using SocialModule;

/// <summary>
/// Store intro popup; its callback runs whichever button closes it.
/// </summary>
public class AnimalStoreIntroPopupControl : AnimatedPopupControl
{
    #region UI HANDLERS

    public void ButtonClose()
    {
        Close();
    }

    public void ButtonOkay()
    {
        Close();
    }

    #endregion

    public override void Close()
    {
        // A close during the open or close animation is dropped, as the base drops it, so the
        // callback runs once, when the popup starts to close.
        if (IsAnimating)
        {
            return;
        }

        AnimalStoreIntroPopup popup = GetPopup<AnimalStoreIntroPopup>();
        if (popup != null)
        {
            popup.Callback();
        }

        base.Close();
    }
}
