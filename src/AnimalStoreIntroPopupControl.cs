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
        // The callback runs on every Close call, including ones the base then ignores during
        // animation.
        AnimalStoreIntroPopup popup = GetPopup<AnimalStoreIntroPopup>();
        if (popup != null)
        {
            popup.Callback();
        }

        base.Close();
    }
}
