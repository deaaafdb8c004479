/*
 * Popup that only loads the MenuPopup UI, with no data of its own.
 */
using UnityEngine;
using UserInterface.System;

public class MenuPopup : Popup
{
	public MenuPopup()
	{}

	protected override string UiToLoad
	{
		get { return "MenuPopup"; }
	}
}
