using System;
using UserInterface.System;

/// <summary>
/// Disconnect Facebook confirmation.
/// </summary>
public class FacebookDisconnectConfirmPopup : Popup
{
    /// <summary>
    /// Callback to use, if any.
    /// </summary>
    private Action _callback;

    public FacebookDisconnectConfirmPopup(Action callback)
    {
        _callback = callback;
    }

    /// <summary>
    /// Name of popup to load.
    /// </summary>
    protected override string UiToLoad
    {
        get
        {
            // Must match the name of the UI prefab the Popup base class loads.
            return "FacebookDisconnectConfirmPopup";
        }
    }

    /// <summary>
    /// Function to call connecting to buttons.
    /// </summary>
    public void CallCallback()
    {
        if (_callback != null)
        {
            _callback();
        }
    }
}
/// <summary>
/// Facebook disconnected notice.
/// </summary>
public class FacebookDisconnectedPopup : Popup
{
    /// <summary>
    /// Name of popup to load.
    /// </summary>
    protected override string UiToLoad
    {
        get
        {
            return "FacebookDisconnectedPopup";
        }
    }
}
/// <summary>
/// Exit Confirmation popup.
/// </summary>
public class AppExitConfirmationPopup : Popup
{
    /// <summary>
    /// Name of popup to load.
    /// </summary>
    protected override string UiToLoad
    {
        get
        {
            return "AppExitConfirmationPopup";
        }
    }
}
