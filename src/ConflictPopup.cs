using UserInterface.System;

/// <summary>
/// Asks the player whether to keep the server's save or the local one when the account they link
/// already has progress; isServer holds the choice.
/// </summary>
public class ConflictPopup : Popup
{
    public enum Service
    {
        Mock,
        Facebook,
        GooglePlay,
        GameCenter,
        GameCircle
    }

    public bool isServer;

    public Service UsingService { get; private set; }

    private readonly string _userId;

    private readonly System.Action _onChosen;

    /// <summary>
    /// service is the one the player signed in with, userId the account whose saves disagree;
    /// onChosen runs once the choice is acted on and the popup ends.
    /// </summary>
    public ConflictPopup(Service service, string userId, System.Action onChosen)
    {
        UsingService = service;
        _userId = userId;
        _onChosen = onChosen;
    }

    protected override string UiToLoad
    {
        get { return "ConflictPopup"; }
    }

    public override void Begin()
    {
        base.Begin();

        ConflictPopupControl control = GetControl<ConflictPopupControl>();
        if (control != null)
        {
            control.SetUserId(_userId);
        }
    }

    public override void End()
    {
        base.End();

        if (_onChosen != null)
        {
            _onChosen();
        }
    }
}
