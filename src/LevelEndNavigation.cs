/*
 * Decides where the game goes after a level ends. MapReturn handles story levels: roadblocks,
 * challenges and negative level numbers go straight to the map, and a finished quest grants a spin
 * token and shows the quest popup. Other story levels move the player on to another level or back
 * to the map. QuickplayNext and QuickplayExit do the same for quickplay packs, advancing inside a
 * pack until the pack size from QuickplayMediator is reached.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UserInterface;
using UserInterface.System;
using I2.Loc;
using ParseModule;

public static class LevelEndNavigation
{
    /// <summary>
    /// Spin tokens granted each time QuestComplete runs.
    /// </summary>
    private const int _SPIN_TOKENS_PER_QUEST = 1;
    
    /// <summary>
    /// closeButton is true when the player closed the win popup instead of continuing. It only
    /// matters after the roadblock, negative-level, challenge and finished-quest cases are ruled
    /// out.
    /// </summary>
    public static void MapReturn(LevelData levelData, bool closeButton = false)
    {
        if (levelData.Roadblock)
        {
            StateMachine.LoadNewState(new MapState(false));
            return;
        }
        
        if (levelData.level < 0)
        {
            StateMachine.LoadNewState(new MapState(false));
            return;
        }

        if (levelData.IsChallenge)
        {
            StateMachine.LoadNewState(new MapState(false));
            return;
        }
        
        // FinishedQuest is read from the running GameState; when the current state is not a
        // GameState, this check is skipped.
        GameState gameState = StateMachine.State as GameState;

        if (gameState != null && gameState.FinishedQuest)
        {
            QuestComplete(levelData);
        }
        else if(closeButton)
        {
            // Closing returns to a map built from this level's data instead of starting another
            // level.
            StateMachine.LoadNewState(new MapState(levelData, false));
        }
       else if (StorageMediator.UnlockedProgress.map > levelData.map ||
               StorageMediator.UnlockedProgress.quest > levelData.quest)
        {
            // This branch is reached when the player has unlocked a later map or quest, that is,
            // when replaying an earlier quest. The quest's last level (index PuzzleAmount - 1,
            // such as 9 of 10) returns to the map, and any other level moves to the next index
            // without the quest popup.
            if (levelData.level == MapConstants.PuzzleAmount(levelData.map, levelData.quest) - 1)
            {
                StateMachine.LoadNewState(new MapState(false));
            }
            else
            {
                levelData.level++;
                StateMachine.LoadNewState(new GameState(levelData));
            }
        }
        else if (GameStateController.CompletedLevelSet())
        {
            // On the current quest, completing the whole level set counts as finishing the quest.
            QuestComplete(levelData);
        }
        else
        {
            // Otherwise the next incomplete level is chosen, which need not be the next index.
            levelData = GameStateController.NextIncompleteLevel(levelData);
            StateMachine.LoadNewState(new GameState(levelData));
        }
    }

    /// <summary>
    /// Grants _SPIN_TOKENS_PER_QUEST spin tokens, then spawns a QuestPopup for the level.
    /// </summary>
    private static void QuestComplete(LevelData levelData)
    {
        GameStateController.UpdateVirtualGoods(GameStateController.VirtualGoodType.SpinToken, _SPIN_TOKENS_PER_QUEST);
        
        PopupMachine.Spawn(new QuestPopup(levelData, true), false);
    }
    
    /// <summary>
    /// Moves to the next level index in the pack. Once the index reaches the pack size, such as
    /// index 5 in a 5-level pack, QuickplayExit runs instead.
    /// </summary>
    public static void QuickplayNext(LevelData data)
    {
        LevelData nextData = data;
        nextData.level++;
        
        int requiredLevels = QuickplayMediator.GetPackSize(nextData.map, nextData.quest);

        if (nextData.level >= requiredLevels)
        {
            QuickplayExit(data);
            return;
        }
        
        StateMachine.LoadNewState(new GameState(nextData));
    }
    
    /// <summary>
    /// Packs are identified by the level's map field. If that pack is among the available packs,
    /// its pack screen loads; otherwise the general quickplay screen loads.
    /// </summary>
    public static void QuickplayExit(LevelData data)
    {
        int currentPack = data.map;
        
        List<int> available = QuickplayMediator.GetAvailablePacks();
        for (int i = 0; i < available.Count; i++)
        {
            if (available[i] != currentPack)
            {
                continue;
            }

            StateMachine.LoadNewState(new QuickplayPackState(data));
            return;
        }
        
        StateMachine.LoadNewState(new QuickplayState());
    }

    
}
