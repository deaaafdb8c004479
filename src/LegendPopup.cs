using UnityEngine;
using UserInterface.System;

public class LegendPopup : Popup
{
    protected override string UiToLoad
    {
        get { return "LegendPopup"; }
    }

    /// <summary>
    /// Opening the legend marks it as seen, so it does not need to be shown again.
    /// </summary>
    public override void Begin()
    {
        base.Begin();
        
        // By spawning the legend, it has now been seen
        LegendStorage.UpdateSeen();
    }
}
