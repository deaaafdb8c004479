/*
 * Hides the close button as closing starts, unless an animation is already running.
 */
using UnityEngine;

public class CreditsPopupControl : AnimatedPopupControl
{
	[SerializeField]
	private LerpCanvasGroup _closeButton;

	public override void Close()
	{
		if(!IsAnimating)
		{
			_closeButton.SetVisible(false);
		}

		base.Close();
	}
}
