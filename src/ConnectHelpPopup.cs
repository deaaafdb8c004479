/*
 * Popup that loads the ConnectHelpPopup UI and holds a message tag, fixed at construction, for the
 * UI to read; MapControl passes tags such as CONH_SendLives.
 */
using UserInterface.System;

public class ConnectHelpPopup : Popup
{
    private readonly string _messageTag;

    public ConnectHelpPopup(string messageTag)
    {
        _messageTag = messageTag;
    }
    
    protected override string UiToLoad
    {
        get { return "ConnectHelpPopup"; }
    }
    
    public string MessageTag
    {
        get
        { return _messageTag; }
    }
}
