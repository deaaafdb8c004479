using System.Linq;

/// <summary>
/// Roadblocks: a goblin level played on GoblinTimer's clock, its win counted towards the roadblock,
/// and the road opened once every goblin level is won, through the game's own classes.
/// </summary>
public class RoadblockTests
{
    [Fact]
    public void GoblinLevelLostWhenItsClockRunsOutOpensTheRoadblockLosePopup()
    {
        Scene.Fresh();
        Scene.Launch();
        Scene.Play(new LevelData(0, -1, 0));

        // Two goblin attacks of seven seconds each, one for each line.
        Assert.Equal(14, Puzzle.Instance.TimeLimit);
        Object.FindObjectOfType<GameControl>().StartGame();
        EngineLoop.RunSeconds(7.5f);

        // The first attack struck: a second of the clock is lost.
        Assert.Equal(5, Puzzle.Instance.lastTime);
        Assert.Null(Object.FindObjectOfType<RoadblockLosePopupControl>());

        EngineLoop.RunSeconds(6);

        Assert.True(Puzzle.Instance.GetComponent<GoblinTimer>().gameFinished);
        Assert.Equal(new LevelData(0, -1, 0), Object.FindObjectOfType<RoadblockLosePopupControl>().GetPopup<RoadblockLosePopup>().Data);
        Assert.Null(Object.FindObjectOfType<RoadblockWinPopupControl>());
    }

    [Fact]
    public void AGoblinLevelWinCountsOnceAndItsReplayCountsNothing()
    {
        Scene.Fresh();
        UserController.Login(null);

        new GameState(new LevelData(0, -1, 0)).Win(new CompletionData());
        EngineLoop.RunSeconds(1);
        Assert.Equal(1, GameStateController.GameState.RbQuestsCompleted);
        Assert.NotNull(Object.FindObjectOfType<RoadblockWinPopupControl>());

        new GameState(new LevelData(0, -1, 0)).Win(new CompletionData());
        EngineLoop.RunSeconds(1);
        Assert.Equal(1, GameStateController.GameState.RbQuestsCompleted);
    }

    [Fact]
    public void GoblinLevelsWonOneByOneAreMarkedAndOpenTheRoadAsTheGoblinFalls()
    {
        Scene.Fresh();
        Scene.Launch();
        Scene.WinQuest(1, 1, 1, 1, 1);
        StateMachine.LoadNewState(new MapState(false));
        EngineLoop.RunSeconds(3);
        RoadBlockIcon roadblock = WorldMapTiler.Instance.FindActiveRoadblock();
        PopupMachine.Spawn(new RoadblockLevelsPopup(new LevelData(0, -1, 0)));
        EngineLoop.RunSeconds(1);

        // Opening the road is refused until every goblin level is won; each is then won by drawing.
        Object.FindObjectOfType<RoadblockLevelsPopupControl>().Unblock();
        Assert.True(roadblock.IsCurrent());

        for (int level = 0; level < StorageMediator.LevelsPerRoadblock; level++)
        {
            Object.FindObjectOfType<RoadblockLevelsPopupControl>().PlayLevel();
            GameState game = Scene.ArriveInGameScene();
            Assert.Equal(level, game.LevelData.level);
            for (int line = 0; line < 5 && !Puzzle.Instance.GameFinished; line++)
            {
                Scene.Drag(HintVendor.GetTutorialLine());
            }

            // Going on is ignored while the win popup still opens.
            Scene.RunUntil(() => Object.FindObjectOfType<RoadblockWinPopupControl>() != null, 5);
            RoadblockWinPopupControl win = Object.FindObjectOfType<RoadblockWinPopupControl>();
            win.Continue();
            EngineLoop.RunSeconds(2);
            Assert.Same(game, StateMachine.State);

            win.Continue();
            EngineLoop.RunSeconds(4);
            GameObject[] marks = Scene.Get<GameObject[]>(Object.FindObjectOfType<RoadblockLevelsPopupControl>(), "_wonMarks");
            Assert.Equal(level + 1, marks.Count(mark => mark.activeSelf));
        }

        roadblock = WorldMapTiler.Instance.FindActiveRoadblock();
        Transform goblin = Scene.Get<Goblin>(roadblock, "_goblin").transform;
        Vector3 standing = goblin.position;
        Object.FindObjectOfType<RoadblockLevelsPopupControl>().Unblock();
        EngineLoop.RunSeconds(2);

        Assert.NotEqual(standing, goblin.position);
        Assert.False(Scene.Get<GameObject>(WorldMapTiler.Instance.GetIcon(1, 0), "_locked").activeSelf);
    }
}
