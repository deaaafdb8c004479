/*
 * A popup with no behavior of its own that loads the UI named "CreditsPopup".
 */
using UnityEngine;
using UserInterface.System;

public class CreditsPopup : Popup {

	#region Overrides

	protected override string UiToLoad
	{
		get
		{
			return "CreditsPopup";
		}
	}

	#endregion
}
