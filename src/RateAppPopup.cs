/*
 * Popup that loads the UI resource named RateAppPopup.
 */
using UserInterface.System;

public class RateAppPopup : Popup
{
    protected override string UiToLoad { get { return "RateAppPopup"; } }
}
