/*
 * TreeExit closes the popup and then runs the IntroExitPopup's callback when one is present.
 */
using UnityEngine;
using UnityEngine.UI;
using UserInterface.System;

public class IntroExitPopupControl : AnimatedPopupControl
{
	#region Buttons

	public void TreeExit()
	{
		Close();

		IntroExitPopup popup = GetPopup<IntroExitPopup>();

		if(popup != null)
		{
			popup.CallCallback();
		}
	}

	#endregion
}
