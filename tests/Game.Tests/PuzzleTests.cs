using I2.Loc;
using UserInterface.Store;

/// <summary>
/// Playing a level: GameState loads it through the game scene's objects, lines are drawn by
/// pressing and dragging through GridInput, and it ends in a win or a fill error; hints draw a line.
/// </summary>
public class PuzzleTests
{
    /// <summary>
    /// A new player after the launch, playing the level.
    /// </summary>
    private static void Play(LevelData level)
    {
        Scene.Fresh();
        Scene.Launch();
        Scene.Play(level);
    }

    private static GridElement Start(int line)
    {
        for (int x = 0; x < Grid.GridSize.x; x++)
        {
            for (int y = 0; y < Grid.GridSize.y; y++)
            {
                GridElement tile = Grid.Get(x, y);
                if (tile.node is GridStartElement && tile.node.GetCurrentLineID() == line)
                {
                    return tile;
                }
            }
        }
        return null;
    }

    private static GridElement At(GridElement from, int dx, int dy)
    {
        return Grid.Get(from.node.GridPosition.x + dx, from.node.GridPosition.y + dy);
    }

    private static IntVector2 Direction(GridElement from, GridElement to)
    {
        return new IntVector2(Math.Sign(to.node.GridPosition.x - from.node.GridPosition.x), Math.Sign(to.node.GridPosition.y - from.node.GridPosition.y));
    }

    // A straight run of tiles from a to b.
    private static List<GridElement> Straight(GridElement a, GridElement b)
    {
        IntVector2 step = Direction(a, b);
        List<GridElement> path = new List<GridElement> { a };
        while (path[path.Count - 1] != b)
        {
            path.Add(At(path[path.Count - 1], step.x, step.y));
        }
        return path;
    }

    [Fact]
    public void FirstLevelSolvedByDraggingEachAnimalHomeIsWonWithStarsAndTheScoreStored()
    {
        Play(new LevelData(0, 0, 0, string.Empty));
        GridFillBar bar = Object.FindObjectOfType<GridFillBar>();
        Animator[] markers = Scene.Get<Animator[]>(bar, "_starAnimators");

        // The fill bar follows the puzzle's fill; its three star markers are not reached yet.
        Scene.Drag(HintVendor.GetTutorialLine());
        EngineLoop.RunSeconds(1);
        Assert.Equal(Puzzle.Instance.GetEmptyAmount(), Scene.Get<Image>(bar, "_imageTarget").fillAmount, 2);
        Assert.Equal(3, markers.Length);
        Assert.DoesNotContain(markers, marker => marker.GetBool("Show"));

        Scene.Drag(HintVendor.GetTutorialLine());
        // The win shows once the animals have walked home.
        EngineLoop.RunSeconds(5);

        Assert.True(Puzzle.Instance.GameFinished);
        Assert.All(markers, marker => Assert.True(marker.GetBool("Show")));
        Assert.Equal(3, Scene.Shown<WinPopup>().CompletionData.stars);
        StarDisplay stars = Scene.Get<StarDisplay>(Object.FindObjectOfType<WinPopupControl>(), "_starDisplay");
        Assert.Equal(3, Array.FindAll(Scene.Get<GameObject[]>(stars, "_stars"), star => star.activeSelf).Length);
        Assert.Equal(3, StorageMediator.GetStars(new LevelData(0, 0, 0)));
        Assert.True(StorageMediator.GetScore(0, 0, 0).score > 0);
        Assert.Equal(2, Puzzle.Instance.GetMovesUsed());
    }

    [Fact]
    public void ConnectingEveryAnimalWithoutFillingTheGridIsRefusedWithTheFillError()
    {
        Play(new LevelData(0, 0, 0, string.Empty));

        // Both homes lie straight ahead of their animals; the straight lines leave most tiles empty.
        Scene.Drag(Straight(Start(0), Puzzle.Instance.ReturnEndPoint(0)));
        Scene.Drag(Straight(Start(1), Puzzle.Instance.ReturnEndPoint(1)));
        EngineLoop.RunSeconds(1);

        Assert.Equal(2, Puzzle.Instance.CompletedPoints);
        Assert.False(Puzzle.Instance.GameFinished);
        Assert.Null(Scene.Shown<WinPopup>());
        Text error = Scene.Get<Text>(Object.FindObjectOfType<GameControl>(), "_errorText");
        Assert.Equal(ScriptLocalization.Get("GAME_NotEnoughFill"), error.text);
    }

    [Fact]
    public void LinesCannotCrossExceptOverABridge()
    {
        Play(new LevelData(0, 0, 0, string.Empty));
        GridElement start0 = Start(0);
        GridElement start1 = Start(1);
        GridElement end1 = Puzzle.Instance.ReturnEndPoint(1);
        Scene.Drag(Straight(start1, end1));

        // The first animal heads round into the second line, one tile past its start.
        IntVector2 along = Direction(start1, end1);
        IntVector2 down = Direction(start0, Puzzle.Instance.ReturnEndPoint(0));
        GridElement beside = At(start0, 2 * along.x + down.x, 2 * along.y + down.y);
        GridElement crossing = At(start1, along.x, along.y);
        Scene.Drag(new[] { start0, At(start0, along.x, along.y), At(start0, 2 * along.x, 2 * along.y), beside, crossing });

        Assert.Equal(1, crossing.node.GetCurrentLineID());
        Assert.Equal(0, beside.node.GetCurrentLineID());
        Assert.Null(beside.node.GetTileOutput(null));

        // On the bridge level the second line crosses the first over the bridge.
        Play(new LevelData(0, 0, 1, string.Empty));
        Scene.Drag(HintVendor.GetTutorialLine());
        Scene.Drag(HintVendor.GetTutorialLine());
        EngineLoop.RunSeconds(1);

        Assert.Equal(2, Puzzle.Instance.CompletedPoints);
        Assert.True(Puzzle.Instance.GameFinished);
    }

    [Fact]
    public void RunningOutOfMovesOpensTheLosePopupWhoseRetryReplaysTheLevelAndMapButtonLeavesForTheMap()
    {
        Play(new LevelData(0, 0, 0, string.Empty));
        for (int move = 0; move < 6; move++)
        {
            Scene.FirstStep();
        }
        EngineLoop.RunSeconds(1);

        Object.FindObjectOfType<LosePopupControl>().RestartLevel();
        GameState again = Scene.ArriveInGameScene();
        Assert.Equal(new LevelData(0, 0, 0), again.LevelData);
        Assert.Equal(6, Puzzle.Instance.AllowedTurns);

        for (int move = 0; move < 6; move++)
        {
            Scene.FirstStep();
        }
        EngineLoop.RunSeconds(1);
        Object.FindObjectOfType<LosePopupControl>().MapReturn();
        EngineLoop.RunSeconds(2);

        Assert.IsType<MapState>(StateMachine.State);
    }

    [Fact]
    public void HintSpendsOneHeldHintAndDrawsALineWithNoneHeldOpensTheStoreAndHintsAloneWin()
    {
        // Two animals that share one home.
        Play(new LevelData(0, 0, 4, string.Empty));
        int hints = GameStateController.GameState.Hints;
        GameControl control = Object.FindObjectOfType<GameControl>();

        control.Hint();

        Assert.Equal(hints - 1, GameStateController.GameState.Hints);
        Assert.Equal(1, Puzzle.Instance.CompletedPoints);

        EngineLoop.RunSeconds(1);
        GameStateController.GameState.Hints = 0;
        control.Hint();

        Assert.Equal(0, GameStateController.GameState.Hints);
        Assert.Equal(1, Puzzle.Instance.CompletedPoints);
        Assert.NotNull(Object.FindObjectOfType<StorePopupControl>());

        // The next hint takes the other animal into the shared home and wins, its move counted.
        GameStateController.GameState.Hints = 1;
        control.Hint();
        EngineLoop.RunSeconds(5);

        Assert.Equal(2, Scene.Shown<WinPopup>().CompletionData.usedMoves);
        Assert.Equal("2", Scene.Get<Text>(Object.FindObjectOfType<WinPopupControl>(), "_movesText").text);
    }
}
