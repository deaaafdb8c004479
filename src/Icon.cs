using ParseModule;
using UnityEngine;
using UserInterface;
using UserInterface.System;

/// <summary>
/// A quest's node on the world map. It shows the quest's stars from the player's data, stays
/// locked until the player reaches the quest, and opens the quest popup when tapped.
/// </summary>
public class Icon : MonoBehaviour
{
    [SerializeField]
    protected StarControl _stars;
    [SerializeField]
    protected GameObject _locked;

    protected LevelData _iconData;

    private bool _pressed;

    public void Init(LevelData data)
    {
        _iconData = data;
        Refresh();
    }

    public virtual void Refresh()
    {
        bool unlocked = IsUnlocked();
        _locked.SetActive(!unlocked);

        if (!unlocked)
        {
            _stars.Empty();
            return;
        }

        _stars.Display(StorageMediator.GetStarsAvg(_iconData.map, _iconData.quest));
    }

    /// <summary>
    /// Open up to the player's unlocked quest; a map stays shut until the roadblocks before it
    /// are cleared.
    /// </summary>
    protected virtual bool IsUnlocked()
    {
        if (GameStateController.GameState.RoadblocksCompleted < _iconData.map)
        {
            return false;
        }

        LevelData unlocked = StorageMediator.UnlockedProgress;
        return _iconData.map < unlocked.map || (_iconData.map == unlocked.map && _iconData.quest <= unlocked.quest);
    }

    internal virtual void Open()
    {
        PopupMachine.Spawn(new QuestPopup(_iconData));
    }

    internal virtual void ButtonDown()
    {
        _pressed = true;
    }

    /// <summary>
    /// A tap opens the node when it is open and no popup covers the map.
    /// </summary>
    internal virtual void ButtonUp()
    {
        if (!_pressed)
        {
            return;
        }
        _pressed = false;

        if (IsUnlocked() && !PopupMachine.IsPopupActive)
        {
            Open();
        }
    }

    private void OnMouseDown()
    {
        ButtonDown();
    }

    private void OnMouseUp()
    {
        ButtonUp();
    }
}
