using System;
using System.IO;
using ParseModule;
using UnityEngine;
using UserInterface;
using UserInterface.System;
using Xunit;

using Object = UnityEngine.Object;

/// <summary>
/// The story that a new player sees, and the tutorial popups that the levels call for, through
/// the game's own classes.
/// </summary>
public class StoryTests
{
    [Fact]
    public void NewPlayersStoryRunsToItsEndAndThenStartsTheFirstLevel()
    {
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "StoryTests_" + Guid.NewGuid().ToString("N"));
        EngineLoop.Reset();
        new GameObject("Reachability", typeof(Reachability), typeof(DontDestroyOnLoad));
        Object.Instantiate(Resources.Load<GameObject>("AudioPool"));
        UserController.Login(null);

        StateMachine.LoadNewState(new SplashState());
        EngineLoop.RunSeconds(2);

        Object.FindObjectOfType<SplashControl>().PlayNow();
        EngineLoop.RunSeconds(2);
        Assert.IsType<StoryState>(StateMachine.State);

        // The story's clips end and it asks to leave.
        Object.FindObjectOfType<IntroExitPopupControl>().TreeExit();
        for (int frame = 0; frame < 60 && StateMachine.State is StoryState; frame++)
        {
            EngineLoop.Step();
        }

        GameState level = Assert.IsType<GameState>(StateMachine.State);
        Assert.Equal(new LevelData(0, 0, 0), level.LevelData);
    }

    [Fact]
    public void LevelTaggedForTheHintTutorialPointsANewPlayerAtTheHint()
    {
        RoadblockTests.Play(new LevelData(0, 0, 2));

        Assert.Contains(Object.FindObjectsOfType<PopupControl>(), control => control.Base is TutorialHintPopup);
    }
}
