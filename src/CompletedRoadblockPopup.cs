/*
 * Popup that loads the CompletedRoadblockPopup UI and, once begun, passes the level data given at
 * construction to its control. If no CompletedRoadblockPopupControl is found, the data is not
 * passed.
 */
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;
using UserInterface.System;

public class CompletedRoadblockPopup : Popup
{
    private readonly LevelData _data;
    
    public CompletedRoadblockPopup(LevelData data)
    {
        _data = data;
    }
    
    protected override string UiToLoad
    {
        get { return "CompletedRoadblockPopup"; }
    }

    public override void Begin()
    {
        base.Begin();

        CompletedRoadblockPopupControl control = GetControl<CompletedRoadblockPopupControl>();
        if (control == null)
        {
            return;
        }
        
        control.SetData(_data);
    }
}
