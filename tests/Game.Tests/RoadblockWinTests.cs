using System;
using System.IO;
using ParseModule;
using UnityEngine;
using Xunit;

/// <summary>
/// A won goblin level counts towards its roadblock once, when GameState takes the win.
/// </summary>
public class RoadblockWinTests
{
    [Fact]
    public void AGoblinLevelWinCountsOnceAndItsReplayCountsNothing()
    {
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "RoadblockWinTests_" + Guid.NewGuid().ToString("N"));
        EngineLoop.Reset();
        new GameObject("Reachability").AddComponent<Reachability>();
        UserController.Login(null);

        new GameState(new LevelData(0, -1, 0)).Win(new CompletionData());
        EngineLoop.RunSeconds(1);
        Assert.Equal(1, GameStateController.GameState.RbQuestsCompleted);
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<RoadblockWinPopupControl>());

        new GameState(new LevelData(0, -1, 0)).Win(new CompletionData());
        EngineLoop.RunSeconds(1);
        Assert.Equal(1, GameStateController.GameState.RbQuestsCompleted);
    }
}
