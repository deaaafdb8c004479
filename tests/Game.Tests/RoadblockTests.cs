using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UserInterface;
using UserInterface.System;
using Xunit;

using Object = UnityEngine.Object;

/// <summary>
/// A goblin level of a roadblock, played on GoblinTimer's clock through the game's own classes.
/// </summary>
public class RoadblockTests
{
    [Fact]
    public void GoblinLevelLostWhenItsClockRunsOutOpensTheRoadblockLosePopup()
    {
        Play(new LevelData(0, -1, 0));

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

    /// <summary>
    /// A new player's launch up to the splash, then the objects that the game scene holds and a
    /// GameState of the level made current, run until the level is ready.
    /// </summary>
    internal static void Play(LevelData level)
    {
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "RoadblockTests_" + Guid.NewGuid().ToString("N"));
        EngineLoop.Reset();
        PathMediator._allAnimals.Clear();
        new GameObject("Reachability", typeof(Reachability), typeof(DontDestroyOnLoad));
        StateMachine.State = new FirstLoadState();
        for (int frame = 0; frame < 300 && !(StateMachine.State is SplashState); frame++)
        {
            EngineLoop.Step();
        }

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

        StateMachine.State = new GameState(level);
        EngineLoop.RunSeconds(2);
    }

    private static void Set(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
    }
}
