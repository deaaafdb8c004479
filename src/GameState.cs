using ParseModule;
using UnityEngine;
using UserInterface;
using UserInterface.System;
using UserInterface.Win;

/// <summary>
/// The state that plays one level: it loads the game scene and its UI (GameControl), has the
/// scene's GridLoader load the level that its LevelData names (a quest level, a roadblock level or
/// a quickplay level), passes the puzzle's messages on to the UI, and ends in the win popup with
/// the stored result or in a lose popup.
/// </summary>
public class GameState : UiState
{
    private const string _WIN_POPUP = "WinPopup";

    private readonly LevelData _levelData;

    // The win popup's UI, made ready while the level loads.
    private WinPopupControl _winPreload;

    public GameState(LevelData levelData)
    {
        _levelData = levelData;
    }

    public LevelData LevelData
    {
        get { return _levelData; }
    }

    // True when this win completed the last unfinished level of the quest.
    public bool FinishedQuest { get; private set; }

    public override string SceneToLoad
    {
        get { return "Game"; }
    }

    protected override string UiToLoad
    {
        get { return "GameUi"; }
    }

    protected override string[] GetPreloadResources()
    {
        return new[] { "StarDisplayBase" };
    }

    public override void BeginState()
    {
        base.BeginState();

        GameControl control = GetControl<GameControl>();
        if (control != null)
        {
            control.SetLevelData(_levelData);
        }

        _winPreload = MainCanvas.Add<WinPopupControl>(_WIN_POPUP, UiDepth.Popup, _WIN_POPUP);
        if (_winPreload != null)
        {
            _winPreload.Preloadables(_levelData.isFreeplay);
        }

        LoadLevel();
    }

    public override void EndState()
    {
        if (_winPreload != null)
        {
            Object.Destroy(_winPreload.gameObject);
            _winPreload = null;
        }
        // A tutorial level's pointer ends with it.
        TutorialSequencer.IsActive = false;
        base.EndState();
    }

    public override void Escape()
    {
        GameControl control = GetControl<GameControl>();
        if (control != null)
        {
            control.Back();
        }
    }

    private void LoadLevel()
    {
        GridLoader loader = Object.FindObjectOfType(typeof(GridLoader)) as GridLoader;
        if (loader == null)
        {
            Debug.LogError("GameState : no GridLoader in the game scene");
            return;
        }

        bool loaded;
        if (_levelData.isFreeplay)
        {
            loaded = loader.LoadQuickplay(_levelData);
        }
        else if (IsRoadblock())
        {
            loaded = loader.LoadRoadblock(_levelData.map, _levelData.level);
        }
        else
        {
            loaded = loader.LoadFromIndex(_levelData.map, _levelData.quest, _levelData.level);
        }

        if (!loaded)
        {
            Debug.LogError("GameState : level not found " + _levelData);
        }
    }

    public bool IsRoadblock()
    {
        return _levelData.Roadblock;
    }

    /// <summary>
    /// Only the next level of a roadblock not yet cleared counts, so replaying a level adds
    /// nothing.
    /// </summary>
    private void CountRoadblockWin()
    {
        ParseModule.LocalData.GameState gameState = GameStateController.GameState;
        if (_levelData.map < gameState.RoadblocksCompleted || _levelData.level != gameState.RbQuestsCompleted)
        {
            return;
        }

        gameState.RbQuestsCompleted++;
        gameState.RbQuestCompletedTime = System.DateTime.UtcNow;
        UserController.Save(null, false, false);
    }

    /// <summary>
    /// Stores the result of a quest level, then shows the win popup. A roadblock level counts
    /// towards its roadblock and shows the roadblock win popup, which returns to the map.
    /// </summary>
    public void Win(CompletionData data)
    {
        if (IsRoadblock())
        {
            CountRoadblockWin();
            PopupMachine.Spawn(new RoadblockWinPopup(() => StateMachine.LoadNewState(new MapState(true, _levelData))), true);
            return;
        }

        float previousScore = 0;
        if (!_levelData.isFreeplay)
        {
            bool questDoneBefore = LevelScores.QuestComplete(_levelData);
            previousScore = GameStateController.RetrieveUserScore(_levelData);
            GameStateController.UpdateLevelScore(_levelData, data.score, data.stars, null);
            FinishedQuest = !questDoneBefore && LevelScores.QuestComplete(_levelData);
        }

        WinPopup popup = _winPreload != null
            ? new WinPopup(_winPreload, _levelData, data, previousScore)
            : new WinPopup(_levelData, data, previousScore);
        _winPreload = null;
        PopupMachine.Spawn(popup, true);
    }

    public void Lose()
    {
        if (_levelData.isFreeplay)
        {
            QuickplayFailPopup.TriggerFail(_levelData);
        }
        else if (IsRoadblock())
        {
            PopupMachine.Spawn(new RoadblockLosePopup(_levelData), true);
        }
        else
        {
            PopupMachine.Spawn(new LosePopup(_levelData), true);
        }
    }

    // The fill percentages of one and two stars, three for a full grid.
    public void SetStarThresholds(int[] thresholds)
    {
        GameControl control = GetControl<GameControl>();
        if (control == null)
        {
            return;
        }
        control.UpdatebarStars(new[] { thresholds[0] / 100f, thresholds[1] / 100f, 1f });
    }

    // Moves left, or the time left on a roadblock level.
    public void UpdateMovesText(string moves)
    {
        GameControl control = GetControl<GameControl>();
        if (control == null)
        {
            return;
        }
        if (IsRoadblock())
        {
            control.UpdateTimeText(moves);
        }
        else
        {
            control.UpdateGameText(moves);
        }
    }

    public void UpdateGoblinBar(float value)
    {
        GameControl control = GetControl<GameControl>();
        if (control != null)
        {
            control.UpdateGoblinBar(value);
        }
    }

    public void ShowFillError(bool show)
    {
        GameControl control = GetControl<GameControl>();
        if (control != null)
        {
            control.ShowFillError(show);
        }
    }

    public void ShowFoodError(bool show)
    {
        GameControl control = GetControl<GameControl>();
        if (control != null)
        {
            control.ShowFillError(show, true);
        }
    }

    // A quickplay level needs the whole grid filled.
    public void DisplayQuickplayError()
    {
        ShowFillError(true);
        QuickplayFailPopup.TriggerFail(_levelData);
    }

    public void ShowTapToContinue(bool show)
    {
        GameControl control = GetControl<GameControl>();
        if (control != null)
        {
            control.ShowTapToContinue(show);
        }
    }

    public void LineCompleted()
    {
        GameControl control = GetControl<GameControl>();
        if (control != null)
        {
            control.LineCompleted();
        }
    }

    public void HideHintButton(bool hide)
    {
        GameControl control = GetControl<GameControl>();
        if (control != null && hide)
        {
            control.HideHintButton();
        }
    }

    public void ShowDrawText()
    {
        GameControl control = GetControl<GameControl>();
        if (control != null)
        {
            control.ShowDrawNowText();
        }
    }
}
