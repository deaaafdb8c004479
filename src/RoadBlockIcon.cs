using ParseModule;
using UnityEngine;
using UserInterface;
using UserInterface.System;

/// <summary>
/// The roadblock at the end of a map. It blocks the way to the next map until it is cleared, and
/// while the player stands before it a tap opens the roadblock popup and its goblin jeers.
/// </summary>
public class RoadBlockIcon : Icon
{
    [SerializeField]
    private Goblin _goblin;

    public override void Refresh()
    {
        _locked.SetActive(!IsCurrent());
        _goblin.initialised = IsCurrent();
    }

    /// <summary>
    /// The road is opened: the goblin falls off the roadblock and runs on to the next map.
    /// </summary>
    public void Clear()
    {
        _goblin.Fall();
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
