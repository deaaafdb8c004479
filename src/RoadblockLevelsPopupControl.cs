using ParseModule;
using UnityEngine;
using UserInterface.System;

/// <summary>
/// The goblin levels of a roadblock, played one after another; when all are won the player can
/// open the road.
/// </summary>
public class RoadblockLevelsPopupControl : AnimatedPopupControl
{
    [SerializeField]
    private GameObject[] _wonMarks;
    [SerializeField]
    private GameObject _playButton;
    [SerializeField]
    private GameObject _unblockButton;

    private LevelData _data;

    private static int LevelsWon
    {
        get { return GameStateController.GameState.RbQuestsCompleted; }
    }

    private static bool AllWon
    {
        get { return LevelsWon >= StorageMediator.LevelsPerRoadblock; }
    }

    public void SetData(LevelData data)
    {
        _data = data;

        for (int i = 0; i < _wonMarks.Length; i++)
        {
            _wonMarks[i].SetActive(i < LevelsWon);
        }

        _playButton.SetActive(!AllWon);
        _unblockButton.SetActive(AllWon);
    }

    /// <summary>
    /// Plays the first goblin level not yet won; without a life the life popup opens instead.
    /// </summary>
    public void PlayLevel()
    {
        if (IsAnimating || AllWon)
        {
            return;
        }

        if (LifeTracker.Instance.Life < 1)
        {
            PopupMachine.Spawn(new LifePopup(false), true);
            return;
        }

        Close();
        StateMachine.LoadNewState(new GameState(new LevelData(_data.map, -1, LevelsWon)));
    }

    public void Unblock()
    {
        if (!AllWon)
        {
            return;
        }

        Close();
        RoadblockPopupControl.ClearRoadblock(_data.map);
    }
}
