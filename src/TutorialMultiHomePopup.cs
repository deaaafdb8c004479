/*
 * Popup subclass whose only override returns "TutorialMultiHomePopup" as UiToLoad.
 */
using UserInterface.System;

public class TutorialMultiHomePopup : Popup {
    protected override string UiToLoad { get { return "TutorialMultiHomePopup"; } }
}
