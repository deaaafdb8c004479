/*
 * Loads the "BeatFriendPopup" UI and, once it begins, hands the BeatFriendData given at
 * construction to the BeatFriendPopupControl. When no control is found, Begin stops after the base
 * setup.
 */
using SocialModule;
using UnityEngine;
using UnityEngine.UI;
using UserInterface.System;

public class BeatFriendPopup : Popup
{
	#region VARIABLES
    private BeatFriendData _beatData;

    public BeatFriendPopup(BeatFriendData data) 
    {
        _beatData = data;
    }

	#endregion

	#region PROTECTED METHODS

    protected override string UiToLoad
    {
        get { return "BeatFriendPopup"; }
    }

    public override void Begin()
    {
        base.Begin();
        BeatFriendPopupControl control = GetControl<BeatFriendPopupControl>();
        if (control == null)
        {
            return;
        }

        control.SetUp(_beatData);
    }

	#endregion
}
