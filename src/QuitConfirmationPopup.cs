/*
 * Popup that loads the QuitConfirmationPopup UI with a level's data and a retry flag, which
 * defaults to false, for its control to read.
 */
using UserInterface.System;

public class QuitConfirmationPopup : Popup
{
    public QuitConfirmationPopup(LevelData levelData, bool retry = false)
    {
        IsRetry = retry;
        Data = levelData;
    }
    
    protected override string UiToLoad
    {
        get { return "QuitConfirmationPopup"; }
    }

    public bool IsRetry { get; private set; }
    
    public LevelData Data { get; private set; }

    /// <summary>
    /// Closes through the QuitConfirmationPopupControl, so GetControl has to find that control.
    /// </summary>
    public void ForceClose()
    {
        GetControl<QuitConfirmationPopupControl>().ForceClose();
    }
}
