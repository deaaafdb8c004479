/*
 * A popup that loads the "WatchTutorialPopup" UI, with no behaviour of its own.
 */
using UserInterface.System;

public class WatchTutorialPopup : Popup
{
    protected override string UiToLoad
    {
        get
        {
            return "WatchTutorialPopup";
        }
    }
}
