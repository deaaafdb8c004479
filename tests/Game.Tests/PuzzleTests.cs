using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using I2.Loc;
using ParseModule;
using UnityEngine;
using UnityEngine.UI;
using UserInterface;
using UserInterface.Store;
using UserInterface.System;
using Xunit;

using Object = UnityEngine.Object;

/// <summary>
/// Playing a level: GameState loads it through the game scene's objects, lines are drawn by
/// pressing and dragging through GridInput, and it ends in a win, a fill error or a lost life.
/// </summary>
public class PuzzleTests
{
    /// <summary>
    /// A fresh start of the program: the launch logs in, loads the products and registers the
    /// player's animals, up to the splash screen.
    /// </summary>
    private static void Fresh()
    {
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "PuzzleTests_" + Guid.NewGuid().ToString("N"));
        EngineLoop.Reset();
        PathMediator._allAnimals.Clear();
        new GameObject("Reachability", typeof(Reachability), typeof(DontDestroyOnLoad));
        StateMachine.State = new FirstLoadState();
        for (int frame = 0; frame < 300 && Object.FindObjectOfType<SplashControl>() == null; frame++)
        {
            EngineLoop.Step();
        }
    }

    /// <summary>
    /// Builds what the game scene holds, then makes a GameState of the level current and lets the
    /// animal introduction play out.
    /// </summary>
    private static GameState Play(LevelData level)
    {
        GameObject camera = new GameObject("Main Camera");
        camera.AddComponent<Camera>();
        camera.transform.position = new Vector3(0, 0, -10);
        new GameObject("BG_Loader");

        GameObject scene = new GameObject("Game");
        Puzzle puzzle = scene.AddComponent<Puzzle>();
        puzzle.introductionHandler = scene.AddComponent<AnimalIntroduction>();
        puzzle.startedRoadblockLines = new List<GridElement>();
        Grid grid = scene.AddComponent<Grid>();
        scene.AddComponent<GridLoader>().gridCreator = grid;
        scene.AddComponent<GridInput>();
        scene.AddComponent<GridSprites>();
        scene.AddComponent<GridEffects>();
        scene.AddComponent<GridPathObjects>();
        BackgroundBuilder background = scene.AddComponent<BackgroundBuilder>();
        Set(background, "NormalDarkPoints", new[] { new GameObject("Dark") });
        Set(background, "NormalLightPoints", new[] { new GameObject("Light") });
        Object.Instantiate(Resources.Load<AudioPool>("AudioPool"));

        GameState state = new GameState(level);
        StateMachine.State = state;
        EngineLoop.RunSeconds(4);
        return state;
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

    /// <summary>
    /// Presses on the first tile, drags through the others one frame each and lets go.
    /// </summary>
    private static void Drag(IList<GridElement> path)
    {
        Input.mousePosition = OnScreen(path[0]);
        Input.SetMouseButton(0, true);
        EngineLoop.Step();
        for (int i = 1; i < path.Count; i++)
        {
            Input.mousePosition = OnScreen(path[i]);
            EngineLoop.Step();
        }
        Input.SetMouseButton(0, false);
        EngineLoop.Step();
    }

    // A straight run of tiles from a to b.
    private static List<GridElement> Straight(GridElement a, GridElement b)
    {
        IntVector2 from = a.node.GridPosition;
        IntVector2 to = b.node.GridPosition;
        int dx = Math.Sign(to.x - from.x);
        int dy = Math.Sign(to.y - from.y);
        List<GridElement> path = new List<GridElement> { a };
        while (path[path.Count - 1] != b)
        {
            path.Add(At(path[path.Count - 1], dx, dy));
        }
        return path;
    }

    // The screen point over the tile's centre, by the main camera's own mapping.
    private static Vector3 OnScreen(GridElement tile)
    {
        Vector3 low = Camera.main.ScreenToWorldPoint(Vector3.zero);
        Vector3 high = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0));
        Vector3 world = tile.transform.position;
        return new Vector3((world.x - low.x) / (high.x - low.x) * Screen.width, (world.y - low.y) / (high.y - low.y) * Screen.height, 0);
    }

    [Fact]
    public void FirstLevelSolvedByDraggingEachAnimalHomeIsWonWithStarsAndTheScoreStored()
    {
        Fresh();
        Play(new LevelData(0, 0, 0, string.Empty));

        Drag(HintVendor.GetTutorialLine());
        Drag(HintVendor.GetTutorialLine());
        // The win shows once the animals have walked home.
        EngineLoop.RunSeconds(5);

        Assert.True(Puzzle.Instance.GameFinished);
        Assert.Equal(3, ShownWinPopup().CompletionData.stars);
        Assert.Equal(3, StorageMediator.GetStars(new LevelData(0, 0, 0)));
        Assert.True(StorageMediator.GetScore(0, 0, 0).score > 0);
        Assert.Equal(2, Puzzle.Instance.GetMovesUsed());
    }

    [Fact]
    public void ConnectingEveryAnimalWithoutFillingTheGridIsRefusedWithTheFillError()
    {
        Fresh();
        Play(new LevelData(0, 0, 0, string.Empty));

        // Both homes lie straight ahead of their animals; the straight lines leave most tiles empty.
        Drag(Straight(Start(0), Puzzle.Instance.ReturnEndPoint(0)));
        Drag(Straight(Start(1), Puzzle.Instance.ReturnEndPoint(1)));
        EngineLoop.RunSeconds(1);

        Assert.Equal(2, Puzzle.Instance.CompletedPoints);
        Assert.False(Puzzle.Instance.GameFinished);
        Assert.Null(ShownWinPopup());
        Text error = (Text)Get(Object.FindObjectOfType<GameControl>(), "_errorText");
        Assert.Equal(ScriptLocalization.Get("GAME_NotEnoughFill"), error.text);
    }

    [Fact]
    public void LinesCannotCrossExceptOverABridge()
    {
        Fresh();
        Play(new LevelData(0, 0, 0, string.Empty));
        GridElement start0 = Start(0);
        GridElement start1 = Start(1);
        GridElement end1 = Puzzle.Instance.ReturnEndPoint(1);
        Drag(Straight(start1, end1));

        // The first animal heads round into the second line, one tile past its start.
        IntVector2 along = Direction(start1, end1);
        IntVector2 down = Direction(start0, Puzzle.Instance.ReturnEndPoint(0));
        GridElement beside = At(start0, 2 * along.x + down.x, 2 * along.y + down.y);
        GridElement crossing = At(start1, along.x, along.y);
        Drag(new[] { start0, At(start0, along.x, along.y), At(start0, 2 * along.x, 2 * along.y), beside, crossing });

        Assert.Equal(1, crossing.node.GetCurrentLineID());
        Assert.Equal(0, beside.node.GetCurrentLineID());
        Assert.Null(beside.node.GetTileOutput(null));

        // On the bridge level the second line crosses the first over the bridge.
        Fresh();
        Play(new LevelData(0, 0, 1, string.Empty));
        Drag(HintVendor.GetTutorialLine());
        Drag(HintVendor.GetTutorialLine());
        EngineLoop.RunSeconds(1);

        Assert.Equal(2, Puzzle.Instance.CompletedPoints);
        Assert.True(Puzzle.Instance.GameFinished);
    }

    // The win popup once it shows; its UI is made ready, hidden, while the level loads.
    private static WinPopup ShownWinPopup()
    {
        WinPopupControl control = Object.FindObjectOfType<WinPopupControl>();
        return control == null ? null : control.GetPopup<WinPopup>();
    }

    private static IntVector2 Direction(GridElement from, GridElement to)
    {
        return new IntVector2(Math.Sign(to.node.GridPosition.x - from.node.GridPosition.x), Math.Sign(to.node.GridPosition.y - from.node.GridPosition.y));
    }

    [Fact]
    public void HintSpendsOneHeldHintAndDrawsALineAndWithNoneHeldOpensTheStore()
    {
        Fresh();
        Play(new LevelData(0, 0, 0, string.Empty));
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
    }

    [Fact]
    public void QuittingALevelOnceStartedCostsALife()
    {
        Fresh();
        Play(new LevelData(0, 0, 0, string.Empty));
        int lives = LifeTracker.Instance.Life;
        // The first step of a line starts the puzzle.
        GridElement start = Start(0);
        IntVector2 toHome = Direction(start, Puzzle.Instance.ReturnEndPoint(0));
        Drag(new[] { start, At(start, toHome.x, toHome.y) });

        Object.FindObjectOfType<GameControl>().Back();
        QuitConfirmationPopupControl quit = Object.FindObjectOfType<QuitConfirmationPopupControl>();
        EngineLoop.Run(5);
        quit.ConfirmQuit();
        EngineLoop.RunSeconds(3);

        Assert.Equal(lives - 1, LifeTracker.Instance.Life);
        Assert.IsType<MapState>(StateMachine.State);
    }

    private static void Set(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
    }

    private static object Get(object target, string field)
    {
        return target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
    }
}
