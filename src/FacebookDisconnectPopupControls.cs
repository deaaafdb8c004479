/*
 * Confirm runs the FacebookDisconnectConfirmPopup's callback when a popup exists and then closes;
 * Cancel only closes.
 */
using UnityEngine;
using UserInterface.System;
using UserInterface;

public class FacebookDisconnectConfirmPopupControl : AnimatedPopupControl
{
	public void Confirm()
	{
		FacebookDisconnectConfirmPopup popup = GetPopup<FacebookDisconnectConfirmPopup>();

		if(popup != null)
		{
			popup.CallCallback();
		}

		Close();
	}

	public void Cancel()
	{
		Close();
	}
}

public class FacebookDisconnectedPopupControl : AnimatedPopupControl
{
	
}
