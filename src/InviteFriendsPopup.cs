/*
 * Popup that only loads the InviteFriendsPopup UI and carries no data.
 */
using UserInterface.System;
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

public class InviteFriendsPopup : Popup
{
	public InviteFriendsPopup()
	{
	}

	protected override string UiToLoad
	{
		get { return "InviteFriendsPopup"; }
	}
}
