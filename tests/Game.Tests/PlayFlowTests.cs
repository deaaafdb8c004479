using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using ParseModule;
using UnityEngine;
using UnityEngine.UI;
using UserInterface;
using UserInterface.System;
using Xunit;

using Object = UnityEngine.Object;

/// <summary>
/// Leaving, retrying or going on from a level, and the lives that starting one costs.
/// </summary>
public class PlayFlowTests
{
    /// <summary>
    /// A fresh start of the program, up to the splash screen: the launch logs in, sets up the
    /// level bundles and the quests counted from them, and registers the player's animals.
    /// </summary>
    private static void Fresh()
    {
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "PlayFlowTests_" + Guid.NewGuid().ToString("N"));
        EngineLoop.Reset();
        PathMediator._allAnimals.Clear();
        new GameObject("Reachability", typeof(Reachability), typeof(DontDestroyOnLoad));
        Object.Instantiate(Resources.Load<AudioPool>("AudioPool"));
        StateMachine.State = new FirstLoadState();
        for (int frame = 0; frame < 300 && !(StateMachine.State is SplashState); frame++)
        {
            EngineLoop.Step();
        }
        EngineLoop.RunSeconds(1);
    }

    /// <summary>
    /// What the game scene holds.
    /// </summary>
    private static void GameScene()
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
    }

    private static void Play(LevelData level)
    {
        GameScene();
        StateMachine.State = new GameState(level);
        EngineLoop.RunSeconds(4);
    }

    /// <summary>
    /// Runs frames until the game scene is loaded anew, fills it as the scene would be, and lets
    /// the level that the new state names load and introduce its animals.
    /// </summary>
    private static GameState ArriveInGameScene()
    {
        for (int frame = 0; frame < 300 && Object.FindObjectOfType<Puzzle>() != null; frame++)
        {
            EngineLoop.Step();
        }
        GameScene();
        EngineLoop.RunSeconds(4);
        return Assert.IsType<GameState>(StateMachine.State);
    }

    // The first step of a line starts the puzzle.
    private static void StartLine()
    {
        List<GridElement> line = HintVendor.GetTutorialLine();
        Drag(new[] { line[0], line[1] });
    }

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

    private static Vector3 OnScreen(GridElement tile)
    {
        Vector3 low = Camera.main.ScreenToWorldPoint(Vector3.zero);
        Vector3 high = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0));
        Vector3 world = tile.transform.position;
        return new Vector3((world.x - low.x) / (high.x - low.x) * Screen.width, (world.y - low.y) / (high.y - low.y) * Screen.height, 0);
    }

    [Fact]
    public void AfterAWinNextPlaysTheQuestsNextLevelRetryReplaysItAndBackLeavesForTheMap()
    {
        Fresh();
        Play(new LevelData(0, 0, 0, string.Empty));
        Drag(HintVendor.GetTutorialLine());
        Drag(HintVendor.GetTutorialLine());
        // The win shows once the animals have walked home.
        EngineLoop.RunSeconds(5);

        Object.FindObjectOfType<WinPopupControl>().ExitGame();
        GameState next = ArriveInGameScene();

        Assert.Equal((0, 0, 1), Numbers(next.LevelData));
        Assert.Equal(1, GridLoader.levelLoaded);
        Assert.Equal(0, Puzzle.Instance.CompletedPoints);

        // Once started, a retry asks first and then plays the same level again.
        StartLine();
        Object.FindObjectOfType<GameControl>().Retry();
        EngineLoop.RunSeconds(1);
        Object.FindObjectOfType<QuitConfirmationPopupControl>().ConfirmQuit();
        GameState again = ArriveInGameScene();

        Assert.NotSame(next, again);
        Assert.Equal((0, 0, 1), Numbers(again.LevelData));
        Assert.False(Puzzle.Instance.PuzzleActive);

        // Not started yet, back leaves at once.
        Object.FindObjectOfType<GameControl>().Back();
        EngineLoop.RunSeconds(2);

        Assert.IsType<MapState>(StateMachine.State);
    }

    [Fact]
    public void WinningTheQuestsLastLevelShowsTheQuestCompleteWithASpinTokenAndThenTheTotem()
    {
        Fresh();
        for (int level = 0; level < 4; level++)
        {
            GameStateController.UpdateLevelScore(new LevelData(0, 0, level), 100f, 3, null);
        }
        int tokens = GameStateController.GameState.SpinTokens;
        Play(new LevelData(0, 0, 4, string.Empty));
        for (int line = 0; line < 10 && !Puzzle.Instance.GameFinished; line++)
        {
            Drag(HintVendor.GetTutorialLine());
        }
        EngineLoop.RunSeconds(5);

        Object.FindObjectOfType<WinPopupControl>().ExitGame();
        EngineLoop.RunSeconds(2);

        Assert.Equal(tokens + 1, GameStateController.GameState.SpinTokens);
        Object.FindObjectOfType<QuestPopupControl>().Close();
        EngineLoop.RunSeconds(3);

        Assert.IsType<TotemState>(StateMachine.State);
    }

    [Fact]
    public void WithNoLifeLeftTheQuestPopupOpensTheLifePopupUntilALifeComesBack()
    {
        Fresh();
        GameStateController.GameState.Lives = 0;
        PopupMachine.Spawn(new QuestPopup(new LevelData(0, 0, -1)));
        EngineLoop.RunSeconds(1);
        QuestPopupControl quest = Object.FindObjectOfType<QuestPopupControl>();

        quest.PlayLevel();
        EngineLoop.RunSeconds(1);

        Assert.NotNull(Shown<LifePopup>());
        Assert.Null(StateMachine.State as GameState);

        // Half an hour later a life is back, and the popup's play button says so.
        Shown<LifePopup>().GetControl<AnimatedPopupControl>().Close();
        PassMinutes(30);
        EngineLoop.RunSeconds(2);

        Assert.Equal(1, LifeTracker.Instance.Life);
        Assert.Equal(I2.Loc.ScriptLocalization.Get("QUEST_Play"), ((Text)Get(quest, "_playText")).text);

        quest.PlayLevel();
        EngineLoop.RunSeconds(2);

        Assert.Equal((0, 0, 0), Numbers(Assert.IsType<GameState>(StateMachine.State).LevelData));
    }

    [Fact]
    public void TheRefillClockRunsOnAcrossARestartUpToTheMaxAndUnlimitedLivesAreNeverTaken()
    {
        Fresh();
        LifeTracker.Instance.TakeLife(1);
        LifeTracker.Instance.TakeLife(1);
        TimeSpan remaining = LifeTracker.Instance.GetRemaining();

        EngineLoop.Reset();
        UserController.Login(null);

        Assert.Equal(3, LifeTracker.Instance.Life);
        Assert.InRange(LifeTracker.Instance.GetRemaining(), remaining - TimeSpan.FromSeconds(5), remaining);

        // Two hours closed bring back the two lives and no more.
        PassMinutes(120);
        Assert.Equal(5, LifeTracker.Instance.Life);

        GameStateController.GameState.MaxLives = -1;
        LifeTracker.Instance.TakeLife(1);
        Assert.Equal(5, LifeTracker.Instance.Life);
    }

    // Moves the saved time of the next life back, as if the minutes had gone by.
    private static void PassMinutes(int minutes)
    {
        long next = long.Parse(PlayerPrefs.GetString("life_NextLife"), CultureInfo.InvariantCulture);
        PlayerPrefs.SetString("life_NextLife", (next - TimeSpan.FromMinutes(minutes).Ticks).ToString(CultureInfo.InvariantCulture));
    }

    private static (int, int, int) Numbers(LevelData level)
    {
        return (level.map, level.quest, level.level);
    }

    private static T Shown<T>() where T : Popup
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

    private static void Set(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
    }

    private static object Get(object target, string field)
    {
        return target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
    }
}
