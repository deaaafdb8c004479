/*
 * Popup subclass whose only override returns "TutorialBridgePopup" as UiToLoad.
 */
using UserInterface.System;

public class TutorialBridgePopup : Popup {

    protected override string UiToLoad { get { return "TutorialBridgePopup"; } }

}
