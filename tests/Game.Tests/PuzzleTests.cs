using System.Linq;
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

    // The level as loaded, turned as it was.
    private static PuzzleData Plan()
    {
        return Scene.Get<PuzzleData>(Puzzle.Instance, "_puzzleData");
    }

    private static List<GridElement> Line(int line)
    {
        return Plan().lineData[line].Select(Grid.Get).ToList();
    }

    private static PathObject PathObjectOf(int line)
    {
        return GameObject.Find("PathObject_" + line).GetComponent<PathObject>();
    }

    private static Quaternion Turn(PathObject animal)
    {
        return Scene.Get<Transform>(animal, "_animal").rotation;
    }

    // The turn of the line's animal for a step from one tile to the next.
    private static Quaternion Heading(int line, GridElement from, GridElement to)
    {
        Animal animal = PathMediator.ReturnAnimalByID(Plan().spriteIds[line]);
        IntVector2 step = Direction(from, to);
        float[] angles = step.x > 0 ? animal.rightRot : step.x < 0 ? animal.leftRot : step.y > 0 ? animal.downRot : animal.upRot;
        return Quaternion.Euler(angles[0], angles[1], angles[2]);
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

    [Fact]
    public void AGridWiderThanItIsHighHasEachAnimalAndHomeOnItsOwnTilesAndIsWonByItsLines()
    {
        Scene.Fresh();
        Scene.Launch();
        // Six columns by four rows: a row along the top, and a line winding through the rest.
        PuzzleData level = new PuzzleData { gridSize = new IntVector2(6, 4), moves = 4 };
        level.spriteIds.AddRange(new[] { 0, 1 });
        level.lineData.Add(Enumerable.Range(0, 6).Select(x => new IntVector2(x, 0)).ToList());
        level.lineData.Add(Enumerable.Range(6, 18).Select(i => new IntVector2(i / 6 == 2 ? 5 - i % 6 : i % 6, i / 6)).ToList());
        // No shipped level has such a grid, so the game scene opens on a level with no file and
        // is handed this one as a level file would give it.
        Scene.Play(new LevelData(0, 0, 5));
        Object.FindObjectOfType<GridLoader>().LoadLevel(level);
        EngineLoop.RunSeconds(4);

        Assert.IsType<GridStartElement>(Grid.Get(0, 1).node);
        Assert.IsType<GridEndElement>(Grid.Get(5, 3).node);
        Assert.IsType<GridEndElement>(Grid.Get(5, 0).node);
        Assert.Equal(Line(1), HintVendor.GetTutorialLine());

        Scene.Drag(HintVendor.GetTutorialLine());
        Scene.Drag(HintVendor.GetTutorialLine());
        EngineLoop.RunSeconds(5);

        Assert.True(Puzzle.Instance.GameFinished);
    }

    [Fact]
    public void ALineGrowingIntoATileShowsTheProgressSpriteOfTheSideItCameIn()
    {
        Play(new LevelData(0, 0, 0, string.Empty));
        List<GridElement> line = HintVendor.GetTutorialLine();
        // Every sprite of the animal's package told apart.
        GridSpritePackage package = Resources.Load<GridSpritePackage>("SpritePackages/SpritePackage_" + Plan().spriteIds[line[0].node.GetCurrentLineID()]);
        package.sprites = Enumerable.Range(0, 26).Select(i => new Sprite()).ToArray();

        // The line is drawn up to its first step sideways.
        int across = Enumerable.Range(1, line.Count - 2).First(i => Direction(line[i - 1], line[i]).x != 0);
        Scene.Drag(line.GetRange(0, across + 1));

        SpriteDefinitions.SpriteTypes side = Direction(line[across - 1], line[across]).x < 0 ? SpriteDefinitions.SpriteTypes.ProgressRight : SpriteDefinitions.SpriteTypes.ProgressLeft;
        Assert.Same(package.GetPackageSprite(side), line[across].node.Sprite.sprite);
    }

    [Fact]
    public void AnAnimalStandsAsSpawnedAndTurnsByItsOwnAnimalsAngles()
    {
        Play(new LevelData(0, 0, 0, string.Empty));
        PathObject second = PathObjectOf(1);
        Assert.Equal(1f, Quaternion.Dot(Turn(second), Turn(second)), 3);

        // Both lines of the first level are the first chosen animal, so the second line's animal
        // turns by its angles and not by those of the second chosen animal.
        Animal animal = PathMediator.ReturnAnimalByID(Plan().spriteIds[1]);
        animal.rightRot = animal.leftRot = animal.upRot = animal.downRot = new float[] { 0, 90, 0 };
        Scene.Drag(Line(1).GetRange(0, 2));
        EngineLoop.RunSeconds(2);

        Assert.Equal(1f, Math.Abs(Quaternion.Dot(Turn(second), Quaternion.Euler(0, 90, 0))), 3);
    }

    [Fact]
    public void AnAnimalTakenBackToItsStartHeadsFromThereOnItsNextStep()
    {
        Play(new LevelData(0, 0, 0, string.Empty));
        // The longer line starts inside the grid and turns after its second tile, which is inside too.
        List<GridElement> line = HintVendor.GetTutorialLine();
        int id = line[0].node.GetCurrentLineID();
        Scene.Drag(line.GetRange(0, 3));
        EngineLoop.RunSeconds(2);

        // Pressing the start takes the line back, and its animal with it.
        Scene.Drag(line.GetRange(0, 2));
        EngineLoop.RunSeconds(2);

        Assert.Equal(1f, Math.Abs(Quaternion.Dot(Turn(PathObjectOf(id)), Heading(id, line[0], line[1]))), 3);
    }

    [Fact]
    public void AHintTakenWhileTheAnimalWalksSendsItFromItsStartToItsHome()
    {
        Play(new LevelData(0, 0, 4, string.Empty));
        List<GridElement> line = HintVendor.GetTutorialLine();
        Transform animal = PathObjectOf(line[0].node.GetCurrentLineID()).transform;
        Scene.Drag(line.GetRange(0, 4));

        // The hint draws the line again from its start while the animal is on its way.
        Object.FindObjectOfType<GameControl>().Hint();
        EngineLoop.RunSeconds(3);

        Vector3 home = line[line.Count - 1].transform.position;
        Assert.Equal(home.x, animal.position.x, 0.1f);
        Assert.Equal(home.y, animal.position.y, 0.1f);
    }

    [Fact]
    public void AnAnimalPutBackOnABridgeItRunsUnderComesUpAfterIt()
    {
        Play(new LevelData(0, 0, 1, string.Empty));
        // The line that runs over the bridge from top to bottom or back.
        int id = Plan().lineData.FindIndex(path => path[0].x == path[1].x);
        List<GridElement> line = Line(id);
        int bridge = line.FindIndex(tile => tile.node is GridBridgeElement);
        Scene.Drag(line.GetRange(0, bridge + 1));
        EngineLoop.RunSeconds(2);

        // Pressing the bridge, where the line ends, puts the animal there again; it goes on home.
        Scene.Drag(line.GetRange(bridge, line.Count - bridge));
        EngineLoop.RunSeconds(3);

        // Out from under the bridge it is drawn at its row's depth again.
        Transform animal = PathObjectOf(id).transform;
        Assert.Equal(animal.position.y * 20 - 80 - id, animal.position.z, 0.01f);
    }
}
