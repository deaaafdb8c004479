using System.IO;
using System.Linq;
using System.Reflection;

/// <summary>
/// What the tests set up as the program and its scenes would: a new start, the first scene, the
/// launch, the game scene, and the player's drags.
/// </summary>
internal static class Scene
{
    private static string _dataFolder;

    static Scene()
    {
        AppDomain.CurrentDomain.ProcessExit += (sender, args) => DeleteDataFolder();
    }

    /// <summary>
    /// A new player: the program started on a new, empty data folder (the last one is deleted).
    /// </summary>
    public static void Fresh()
    {
        EngineLoop.Reset();
        DeleteDataFolder();
        _dataFolder = Path.Combine(Path.GetTempPath(), "GameTests_" + Guid.NewGuid().ToString("N"));
        Application.persistentDataPath = _dataFolder;
        Restart();
    }

    private static void DeleteDataFolder()
    {
        if (_dataFolder != null && Directory.Exists(_dataFolder))
        {
            Directory.Delete(_dataFolder, true);
        }
    }

    /// <summary>
    /// The program started again on the same data: what it kept in memory is gone, and the first
    /// scene holds the server check and the audio pool.
    /// </summary>
    public static void Restart()
    {
        EngineLoop.Reset();
        Scenes.Register();
        PathMediator._allAnimals.Clear();
        OldVersionPopup.active = false;
        typeof(DailyPopupVendor).GetField("_dailyPopups", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        typeof(SocialConduit).GetField("_messages", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        // Popups that a failed test left open or queued.
        ((List<Popup>)typeof(PopupMachine).GetField("_active", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
        ((Queue<Popup>)typeof(PopupMachine).GetField("_queue", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
        new GameObject("Reachability", typeof(Reachability), typeof(DontDestroyOnLoad));
        Object.Instantiate(Resources.Load<GameObject>("AudioPool"));
    }

    /// <summary>
    /// The launch as the host starts it, up to the splash screen: it logs in, sets up the products,
    /// the level bundles and the quests counted from them, and registers the player's animals.
    /// </summary>
    public static void Launch()
    {
        new GameObject("Init", typeof(InitState));
        RunUntil(() => Object.FindObjectOfType<SplashControl>() != null, 15f);
        EngineLoop.RunSeconds(1f);
    }

    /// <summary>
    /// The first levels of map 0's quest won with these stars.
    /// </summary>
    public static void WinQuest(params int[] stars)
    {
        for (int level = 0; level < stars.Length; level++)
        {
            GameStateController.UpdateLevelScore(new LevelData(0, 0, level), 100f, stars[level], null);
        }
    }

    /// <summary>
    /// Runs frames until the condition holds, at most the given seconds.
    /// </summary>
    public static void RunUntil(Func<bool> condition, float seconds)
    {
        for (int frame = 0; frame < seconds * 30 && !condition(); frame++)
        {
            EngineLoop.Step();
        }
    }

    /// <summary>
    /// The game scene with a GameState of the level made current, run until the level is ready.
    /// </summary>
    public static GameState Play(LevelData level)
    {
        Scenes.Game();
        GameState state = new GameState(level);
        StateMachine.State = state;
        EngineLoop.RunSeconds(4);
        return state;
    }

    /// <summary>
    /// Runs frames until the game scene is loaded anew, and lets the level that the new state names
    /// load.
    /// </summary>
    public static GameState ArriveInGameScene()
    {
        RunUntil(() => Object.FindObjectOfType<Puzzle>() == null, 10f);
        EngineLoop.RunSeconds(4);
        return Assert.IsType<GameState>(StateMachine.State);
    }

    /// <summary>
    /// Presses on the first tile, drags through the others one frame each and lets go.
    /// </summary>
    public static void Drag(IList<GridElement> path)
    {
        Program.Drag(path.Select(tile => tile.gameObject).ToList());
    }

    /// <summary>
    /// The first step of the hint's line: a move that starts the puzzle.
    /// </summary>
    public static void FirstStep()
    {
        List<GridElement> line = HintVendor.GetTutorialLine();
        Drag(new[] { line[0], line[1] });
    }

    /// <summary>
    /// The popup of that type that shows, or null.
    /// </summary>
    public static T Shown<T>() where T : Popup
    {
        foreach (PopupControl control in Object.FindObjectsOfType<PopupControl>())
        {
            if (control.Base is T)
            {
                return (T)control.Base;
            }
        }
        return null;
    }

    /// <summary>
    /// A serialized field's value, as the inspector shows it.
    /// </summary>
    public static T Get<T>(object target, string name)
    {
        return (T)Scenes.Field(target, name).GetValue(target);
    }

    /// <summary>
    /// Sets a serialized field, as a scene holds it.
    /// </summary>
    public static void Set(object target, string name, object value)
    {
        Scenes.Set(target, name, value);
    }
}
