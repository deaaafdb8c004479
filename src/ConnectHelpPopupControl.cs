/*
 * Sets the help text from the ConnectHelpPopup's tag, falling back to "LND_Help" when the tag is
 * null, and Connect swaps this popup for the Facebook connect popup.
 */
using UnityEngine;
using UnityEngine.UI;
using UserInterface.System;
using UserInterface;

public class ConnectHelpPopupControl : AnimatedPopupControl
{
	[SerializeField]
	private Text _mainText;

	#region Setup

	public override void BeginPopup()
	{
		base.BeginPopup();

		// Without a text field or a popup, the text keeps its prefab value.
		if(_mainText == null)
			return;

		ConnectHelpPopup popup = GetPopup<ConnectHelpPopup>();

		if(popup == null)
			return;

		if(popup.MessageTag == null)
			_mainText.text = I2.Loc.ScriptLocalization.Get("LND_Help");
		else
			_mainText.text = I2.Loc.ScriptLocalization.Get(popup.MessageTag);
	}

	#endregion

	#region Interaction

	public void Connect()
	{
		Close();
		UserInterface.System.PopupMachine.Spawn(new FacebookConnectPopup(), true);
	}

	#endregion
}
