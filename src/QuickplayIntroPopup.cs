/*
 * Parameterless popup that loads the QuickplayIntroPopup UI.
 */
using UserInterface.System;

public class QuickplayIntroPopup : Popup
{
    public QuickplayIntroPopup()
    {
    }

    protected override string UiToLoad
    {
        get { return "QuickplayIntroPopup"; }
    }
}
