/*
 * Popup subclass whose only override returns "TutorialFoodPopup" as UiToLoad.
 */
using UserInterface.System;

 public class TutorialFoodPopup : Popup {
     protected override string UiToLoad { get { return "TutorialFoodPopup"; } }
 }
