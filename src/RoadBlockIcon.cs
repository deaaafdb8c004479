using ParseModule;
using UserInterface;
using UserInterface.System;

/// <summary>
/// The roadblock at the end of a map. It blocks the way to the next map until it is cleared, and
/// while the player stands before it a tap opens the roadblock popup.
/// </summary>
public class RoadBlockIcon : Icon
{
    public override void Refresh()
    {
        _locked.SetActive(!IsCurrent());
    }

    /// <summary>
    /// True while the player has finished the map's quests and the roadblock is not yet cleared.
    /// </summary>
    public bool IsCurrent()
    {
        if (GameStateController.GameState.RoadblocksCompleted > _iconData.map)
        {
            return false;
        }

        LevelData unlocked = StorageMediator.UnlockedProgress;
        return unlocked.map == _iconData.map && unlocked.quest >= MapConstants.QuestAmount(_iconData.map);
    }

    protected override bool IsUnlocked()
    {
        return IsCurrent();
    }

    internal override void Open()
    {
        PopupMachine.Spawn(new RoadblockPopup(_iconData));
    }
}
