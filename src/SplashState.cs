using UserInterface.System;

/// <summary>
/// Landing screen state. It can carry a popup to show once the splash UI is up, and the back key
/// asks to leave the app.
/// </summary>
public class SplashState : UiState
{
	private readonly Popup _popup;

	public SplashState()
	{
	}

	public SplashState(Popup popup)
	{
		_popup = popup;
	}

	public override string SceneToLoad
	{
		get { return "Splash"; }
	}

	protected override string UiToLoad
	{
		get { return "SplashUi"; }
	}

	public override void BeginState()
	{
		base.BeginState();

		if (_popup != null)
		{
			PopupMachine.Spawn(_popup, true);
		}
	}

	public override void Escape()
	{
		PopupMachine.Spawn(new AppExitConfirmationPopup(), true);
	}
}
