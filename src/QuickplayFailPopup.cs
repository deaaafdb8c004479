/*
 * Popup that loads the QuickplayFailPopup UI and holds the failed level's data for it.
 */
using UserInterface.System;
using UnityEngine;

public class QuickplayFailPopup : Popup
{
    public QuickplayFailPopup(LevelData data)
    {
        Data = data;
    }
    
    protected override string UiToLoad
    {
        get { return "QuickplayFailPopup"; }
    }

    public LevelData Data { get; private set; }

    /// <summary>
    /// Spawns the fail popup for the given level and plays the almostThere clip with it.
    /// </summary>
    public static void TriggerFail(LevelData data)
    {
        PopupMachine.Spawn(new QuickplayFailPopup(data));
        AudioPool.Instance.PlaySound(Audio.GetClip("almostThere"));
    }
}
