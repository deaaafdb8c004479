using System;
using System.IO;
using ParseModule;
using UnityEngine;
using UserInterface;
using UserInterface.System;
using Xunit;

using Object = UnityEngine.Object;

/// <summary>
/// The launch: states handing over, popups and the outdated-version check, through the game's own
/// classes.
/// </summary>
public class LaunchTests
{
    /// <summary>
    /// A fresh engine and the objects that the first scene holds.
    /// </summary>
    private static void FirstScene()
    {
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "LaunchTests_" + Guid.NewGuid().ToString("N"));
        EngineLoop.Reset();
        // The animals that the launch registers are kept for the run of the program.
        PathMediator._allAnimals.Clear();
        OldVersionPopup.active = false;
        new GameObject("Reachability", typeof(Reachability), typeof(DontDestroyOnLoad));
        Object.Instantiate(Resources.Load<GameObject>("AudioPool"));
    }

    /// <summary>
    /// Runs frames until the condition holds, at most the given seconds.
    /// </summary>
    private static void RunUntil(Func<bool> condition, float seconds)
    {
        for (int frame = 0; frame < seconds * 30 && !condition(); frame++)
        {
            EngineLoop.Step();
        }
    }

    [Fact]
    public void LaunchRunsFromInitStateToTheSplashAndPlayGoesToTheMap()
    {
        FirstScene();
        new GameObject("Init", typeof(InitState));

        EngineLoop.Step();
        Assert.IsType<InitState>(StateMachine.State);

        // The hand-over waits for the fade to black.
        RunUntil(() => !(StateMachine.State is InitState), 2f);
        Assert.IsType<FirstLoadState>(StateMachine.State);
        EngineLoop.Step();
        Assert.Null(Object.FindObjectOfType<InitState>());

        RunUntil(() => StateMachine.State is SplashState, 10f);
        Assert.IsType<SplashState>(StateMachine.State);
        EngineLoop.RunSeconds(1f);

        // A player who has won the first level goes from the splash to the map.
        GameStateController.UpdateLevelScore(new LevelData(0, 0, 0), 100f, 3, null);
        Object.FindObjectOfType<SplashControl>().PlayNow();
        RunUntil(() => StateMachine.State is MapState, 3f);
        Assert.IsType<MapState>(StateMachine.State);
        EngineLoop.RunSeconds(1f);
        Assert.NotNull(Object.FindObjectOfType<MapControl>());
    }

    [Fact]
    public void AnOutdatedBuildShowsTheUpdatePopupAndStaysInInitState()
    {
        FirstScene();
        // A config from an earlier fetch that asks for a newer build than this one.
        PlayerPrefs.SetString("Config", "{\"MinimumVersion\":\"99.0\"}");
        new GameObject("Init", typeof(InitState));

        EngineLoop.RunSeconds(2f);

        Assert.True(OldVersionPopup.active);
        Assert.NotNull(Object.FindObjectOfType<OldVersionPopupControl>());
        Assert.IsType<InitState>(StateMachine.State);
    }

    [Fact]
    public void APopupSpawnedWhileAnotherShowsWaitsUntilThatOneCloses()
    {
        FirstScene();

        PopupMachine.Spawn(new OldVersionPopup());
        PopupMachine.Spawn(new AppExitConfirmationPopup());

        OldVersionPopupControl first = Object.FindObjectOfType<OldVersionPopupControl>();
        Assert.IsType<OldVersionPopup>(first.Base);
        Assert.Null(Object.FindObjectOfType<AppExitConfirmationPopupControl>());

        EngineLoop.Run(5);
        first.Close();
        EngineLoop.Run(5);

        Assert.True(first == null);
        AppExitConfirmationPopupControl second = Object.FindObjectOfType<AppExitConfirmationPopupControl>();
        Assert.NotNull(second);
        Assert.True(PopupMachine.IsPopupActive);

        EngineLoop.Run(5);
        second.Close();
        EngineLoop.Run(5);
        Assert.False(PopupMachine.IsPopupActive);
    }
}
