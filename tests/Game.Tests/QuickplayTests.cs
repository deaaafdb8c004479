using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using ParseModule;
using Purchasing;
using UnityEngine;
using UnityEngine.UI;
using UserInterface;
using UserInterface.System;
using Xunit;

using Object = UnityEngine.Object;

/// <summary>
/// Quickplay: the shipped pack of two levels, opened from the pack list, played as quickplay
/// GameStates, its records, arrows and purchase.
/// </summary>
public class QuickplayTests
{
    private static void Fresh()
    {
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "QuickplayTests_" + Guid.NewGuid().ToString("N"));
        EngineLoop.Reset();
        // A fresh start of the program: the launch logs in, loads the products and registers the
        // player's animals, up to the splash screen.
        PathMediator._allAnimals.Clear();
        new GameObject("Reachability", typeof(Reachability), typeof(DontDestroyOnLoad));
        Object.Instantiate(Resources.Load<GameObject>("AudioPool"));
        StateMachine.State = new FirstLoadState();
        for (int frame = 0; frame < 300 && Object.FindObjectOfType<SplashControl>() == null; frame++)
        {
            EngineLoop.Step();
        }
    }

    /// <summary>
    /// Builds what the game scene holds and makes a quickplay GameState of the pack's level current.
    /// </summary>
    private static GameState Play(int level)
    {
        EngineLoop.Reset();
        new GameObject("Reachability", typeof(Reachability), typeof(DontDestroyOnLoad));
        Object.Instantiate(Resources.Load<AudioPool>("AudioPool"));
        GameScene();

        GameState state = new GameState(new LevelData(0, 0, level, true));
        StateMachine.State = state;
        EngineLoop.RunSeconds(4);
        return state;
    }

    /// <summary>
    /// Runs frames until the game scene is loaded anew and fills it as the scene would be.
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

    /// <summary>
    /// Solves the level, first spending a move on a stub of the first line when wasteful.
    /// </summary>
    private static void Solve(bool wasteful)
    {
        if (wasteful)
        {
            List<GridElement> line = HintVendor.GetTutorialLine();
            Drag(new[] { line[0], line[1] });
        }
        Drag(HintVendor.GetTutorialLine());
        Drag(HintVendor.GetTutorialLine());
        EngineLoop.RunSeconds(2);
        Assert.True(Puzzle.Instance.GameFinished);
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
    public void SolvedLevelKeepsBestMovesAndStarsAndOnlyABetterRunReplacesThem()
    {
        Fresh();
        int packIndex = QuickplayMediator.TranslatePackIndex(0, 0);

        Play(0);
        Solve(true);
        Assert.Equal(3, GameStateController.GetQpMovesCount(packIndex, 0));
        Assert.Equal(1, QuickplayMediator.GetLevelStars(0, 0, 0));

        Play(0);
        Assert.Equal(3, Puzzle.Instance.GetBestMoves());
        Solve(false);
        Assert.Equal(2, GameStateController.GetQpMovesCount(packIndex, 0));
        Assert.Equal(2, QuickplayMediator.GetLevelStars(0, 0, 0));

        Play(0);
        Solve(true);
        Assert.Equal(2, GameStateController.GetQpMovesCount(packIndex, 0));
        Assert.Equal(2, QuickplayMediator.GetLevelStars(0, 0, 0));
    }

    [Fact]
    public void PackReachedWithItsStarsOpensFromTheListAndShowsItsLevelsWithTheirStars()
    {
        Fresh();
        GameStateController.GameState.Stars = new List<List<List<int>>> { new List<List<int>> { new List<int> { 3, 3 } } };
        GameStateController.UpdateQpStarCount(QuickplayMediator.TranslatePackIndex(0, 0), 1, 2, null);
        Object.FindObjectOfType<SplashControl>().OpenFreeplay();
        EngineLoop.RunSeconds(3);

        QuickplaySlide slide = Object.FindObjectOfType<QuickplaySlide>();
        Assert.Equal(QuickplaySlide.Status.Closed, QuickplayMediator.GetPackState(0));
        slide.OpenPack();
        slide.OpenPack();
        EngineLoop.RunSeconds(4);

        Assert.IsType<QuickplayPackState>(StateMachine.State);
        Assert.Equal(QuickplaySlide.Status.Open, QuickplayMediator.GetPackState(0));
        QuickplayPackPage page = ((QuickplayPackPage[])Get(Object.FindObjectOfType<QuickplayPackControl>(), "_pages"))[0];
        QuickplayPackLevel[] levels = Array.FindAll(page.GetComponentsInChildren<QuickplayPackLevel>(true), l => l.gameObject.activeSelf);
        Assert.Equal(2, levels.Length);
        Assert.False(((GameObject)Get(levels[0], "_halfFlower")).activeSelf || ((GameObject)Get(levels[0], "_fullFlower")).activeSelf);
        Assert.True(((GameObject)Get(levels[1], "_fullFlower")).activeSelf);
    }

    [Fact]
    public void RightArrowMovesThroughThePackAndStopsAtItsLastLevel()
    {
        Fresh();
        Play(0);
        GameControl control = Object.FindObjectOfType<GameControl>();
        Assert.True(((GameObject)Get(control, "_rightArrow")).activeSelf);

        control.QuickplayRightArrow();

        GameState state = ArriveInGameScene();
        Assert.Equal(1, state.LevelData.level);
        control = Object.FindObjectOfType<GameControl>();
        Assert.False(((GameObject)Get(control, "_rightArrow")).activeSelf);

        control.QuickplayRightArrow();
        EngineLoop.RunSeconds(4);

        Assert.Same(state, StateMachine.State);
    }

    [Fact]
    public void LockedPackOpensOnlyWhenItsAcornDealIsConfirmedWithTheAcornsHeld()
    {
        Fresh();
        Object.FindObjectOfType<SplashControl>().OpenFreeplay();
        EngineLoop.RunSeconds(3);
        QuickplayDeal deal = Array.Find(Object.FindObjectsOfType<QuickplayDeal>(), d => ((Product)Get(d, "_product")).GetDefaultCurrency() == Currency.Acorn);
        int price = ((Product)Get(deal, "_product")).Price(Currency.Acorn);
        WalletController.Currency = price - 1;
        Assert.Equal(QuickplaySlide.Status.Locked, QuickplayMediator.GetPackState(0));

        deal.OpenDeal();
        EngineLoop.RunSeconds(1);
        Object.FindObjectOfType<QuickplayAcornPurchasePopupControl>().Confirm();
        EngineLoop.RunSeconds(1);

        Assert.Equal(QuickplaySlide.Status.Locked, QuickplayMediator.GetPackState(0));
        Assert.Equal(price - 1, WalletController.Currency);

        WalletController.Currency = price + 5;
        deal.OpenDeal();
        EngineLoop.RunSeconds(1);
        Object.FindObjectOfType<QuickplayAcornPurchasePopupControl>().Confirm();
        EngineLoop.RunSeconds(1);

        Assert.True(QuickplayMediator.PackUnlocked(0, 0));
        Assert.Equal(QuickplaySlide.Status.Closed, QuickplayMediator.GetPackState(0));
        Assert.Equal(5, WalletController.Currency);
        Assert.Equal(I2.Loc.ScriptLocalization.Get("QPSLIDEBTN_Closed"), ((Text)Get(Object.FindObjectOfType<QuickplaySlide>(), "_buttonText")).text);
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
