/*
 * Popup that loads the RoadblockLevelsPopup UI and hands its level data to the control when it
 * begins.
 */
using UserInterface.System;

public class RoadblockLevelsPopup : Popup
{
    private readonly LevelData _data;

    public RoadblockLevelsPopup(LevelData data)
    {
        _data = data;
    }

    protected override string UiToLoad
    {
        get { return "RoadblockLevelsPopup"; }
    }

    /// <summary>
    /// Clamps saved progress into the levels before a roadblock. With 3 per roadblock, level 5
    /// gives 2 and level -1 gives 0.
    /// </summary>
    public int GetInnerProgress()
    {
        int level = StorageMediator.Progress.level;
        return UnityEngine.Mathf.Clamp(level, 0, StorageMediator.LevelsPerRoadblock - 1);
    }

    public override void Begin()
    {
        base.Begin();
        RoadblockLevelsPopupControl control = GetControl<RoadblockLevelsPopupControl>();
        if (control == null)
        {
            return;
        }
        control.SetData(_data);
    }
}
