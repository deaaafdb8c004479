/*
 * Copies the title, message and button label from GenericTextPopup into the text fields, hiding
 * the button when its label is empty. On close, it runs the popup's callback after the base close.
 */
using UnityEngine;
using UnityEngine.UI;

public class GenericTextPopupControl : AnimatedPopupControl
{
	[SerializeField]
	private Text _titleText;

	[SerializeField]
	private Text _messageText;

	[SerializeField]
	private Text _buttonText;

	[SerializeField]
	private GameObject _button;

	#region Setup

	public override void BeginPopup()
	{
		base.BeginPopup();

		GenericTextPopup popup = GetPopup<GenericTextPopup>();

		if(popup == null)
			return;

		_titleText.text = popup.Title;
		_messageText.text = popup.Message;
		_buttonText.text = popup.Button;
		// An empty label, for example "", hides the button object.
		_button.SetActive(popup.Button.Length != 0);
	}

	#endregion

	#region Interaction

	public override void Close ()
	{
		base.Close();

		GenericTextPopup popup = GetPopup<GenericTextPopup>();

		if(popup == null)
			return;

		// The callback runs after base.Close, on every call that reaches this line.
		popup.UseCallback();
	}
	#endregion
}
