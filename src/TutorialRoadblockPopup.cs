/*
 * Popup that only loads the TutorialRoadblockPopup UI, with no data.
 */
using UnityEngine;
using UserInterface.System;

public class TutorialRoadblockPopup : Popup
{
    protected override string UiToLoad
    {
        get { return "TutorialRoadblockPopup"; }
    }
}
