/*
 * Popup that loads the MessagesPopup UI and, after the base Begin, asks its MessagesPopupControl
 * to fetch messages. If that control is missing, nothing is fetched.
 */
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;
using UserInterface;
using UserInterface.System;

public class MessagesPopup : Popup
{
    public MessagesPopup()
    {
        
    }
    
    protected override string UiToLoad
    {
        get { return "MessagesPopup"; }
    }

    public override void Begin()
    {
        base.Begin();

        MessagesPopupControl control = GetControl<MessagesPopupControl>();
        if (control == null)
        {
            return;
        }
        
        control.FetchMessages();
    }
}
