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

    protected override string UiToLoad
    {
        get { return "ConflictPopup"; }
    }
}
