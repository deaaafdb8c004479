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
    public void RoadblockBlocksTheNextMapUntilItsLevelsAreWon()
    {
        Scene.Fresh();
        Scene.Launch();
        Scene.WinQuest(3, 3, 3, 3, 3);

        RoadBlockIcon roadblock = Object.Instantiate(Resources.Load<RoadBlockIcon>("Roadblock"));
        roadblock.Init(new LevelData(0, -1, 0));
        Icon nextMap = Object.Instantiate(Resources.Load<Icon>("Node"));
        nextMap.Init(new LevelData(1, 0, -1));

        Assert.True(roadblock.IsCurrent());
        Assert.True(Scene.Get<GameObject>(nextMap, "_locked").activeSelf);

        // Opening the road is refused until every goblin level is won.
        PopupMachine.Spawn(new RoadblockLevelsPopup(new LevelData(0, -1, 0)));
        RoadblockLevelsPopupControl levels = Object.FindObjectOfType<RoadblockLevelsPopupControl>();
        levels.Unblock();
        Assert.True(roadblock.IsCurrent());

        GameStateController.GameState.RbQuestsCompleted = StorageMediator.LevelsPerRoadblock;
        levels.SetData(new LevelData(0, -1, 0));
        levels.Unblock();

        Assert.False(roadblock.IsCurrent());
        Assert.Equal(new LevelData(1, 0, 0), StorageMediator.UnlockedProgress);
        nextMap.Refresh();
        Assert.False(Scene.Get<GameObject>(nextMap, "_locked").activeSelf);
    }
}
