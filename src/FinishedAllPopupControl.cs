/*
 * Its button closes the popup and opens a Facebook page in the browser.
 */
using UnityEngine;
using UserInterface.System;
using UserInterface;

public class FinishedAllPopupControl : AnimatedPopupControl
{
	public void FacebookPage()
	{
		Close();
		Application.OpenURL("https://www.facebook.com/ExampleGameStudio");
	}
}
