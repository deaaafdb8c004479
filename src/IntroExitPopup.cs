using System;
using UserInterface.System;

/// <summary>
/// Popup that confirms leaving the story.
/// </summary>
public class IntroExitPopup : Popup 
{
    /// <summary>
    /// Callback to call from popup dependency.
    /// </summary>
    private readonly Action _callback;
    /// <summary>
    /// Constructs a new copy of the popup.
    /// </summary>
    /// <param name="callback">Callback.</param>
    public IntroExitPopup(Action callback)
    {
        _callback = callback;
    }
    /// <summary>
    /// Name of UI to load.
    /// </summary>
    protected override string UiToLoad
    {
        get
        {
            return "IntroExitPopup";
        }
    }
    /// <summary>
    /// Calls the callback set.
    /// </summary>
    public void CallCallback()
    {
        // A null callback is ignored, so the popup still closes without an error.
        if (_callback != null)
        {
            _callback();
        }
    }
}
