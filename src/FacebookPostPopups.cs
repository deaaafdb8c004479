/*
 * Success and failure popups that load their named UI and run an optional completion action in End
 * before the base End. Their controls add nothing to AnimatedPopupControl.
 */
using System;
using UnityEngine;
using UserInterface.System;

public class FacebookSuccessPopup : Popup
{
	private Action _onComplete;

	#region Overrides

	/// <summary>
	/// A null action is allowed; End then skips it.
	/// </summary>
	public FacebookSuccessPopup(Action onComplete)
	{
		this._onComplete = onComplete;
	}

	protected override string UiToLoad
	{
		get
		{
			return "FacebookSuccessPopup";
		}
	}

	public override void End()
	{
		if(this._onComplete != null)
		{
			this._onComplete();
		}

		base.End();
	}

	#endregion
}

public class FacebookFailurePopup : Popup
{
	private Action _onComplete;

	#region Overrides

	public FacebookFailurePopup(Action onComplete)
	{
		this._onComplete = onComplete;
	}

	protected override string UiToLoad
	{
		get
		{
			return "FacebookFailurePopup";
		}
	}

	public override void End()
	{
		if(this._onComplete != null)
		{
			this._onComplete();
		}

		base.End();
	}

	#endregion
}

public class FacebookFailurePopupControl : AnimatedPopupControl
{

}

public class FacebookSuccessPopupControl : AnimatedPopupControl
{

}
