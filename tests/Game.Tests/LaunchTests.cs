/// <summary>
/// The launch: states handing over, popups and the outdated-version check, through the game's own
/// classes.
/// </summary>
public class LaunchTests
{
    [Fact]
    public void LaunchRunsFromInitStateToTheSplashAndPlayGoesToTheMap()
    {
        Scene.Fresh();
        new GameObject("Init", typeof(InitState));

        EngineLoop.Step();
        Assert.IsType<InitState>(StateMachine.State);

        // The hand-over waits for the fade to black.
        Scene.RunUntil(() => !(StateMachine.State is InitState), 2f);
        Assert.IsType<FirstLoadState>(StateMachine.State);
        EngineLoop.Step();
        Assert.Null(Object.FindObjectOfType<InitState>());

        Scene.RunUntil(() => StateMachine.State is SplashState, 10f);
        Assert.IsType<SplashState>(StateMachine.State);
        EngineLoop.RunSeconds(1f);

        // A player who has won the first level goes from the splash to the map.
        GameStateController.UpdateLevelScore(new LevelData(0, 0, 0), 100f, 3, null);
        Object.FindObjectOfType<SplashControl>().PlayNow();
        Scene.RunUntil(() => StateMachine.State is MapState, 3f);
        Assert.IsType<MapState>(StateMachine.State);
        EngineLoop.RunSeconds(1f);
        Assert.NotNull(Object.FindObjectOfType<MapControl>());

        // The host filled the map scene: a tap on the first quest's icon opens its popup.
        Program.Drag(new[] { GameObject.Find("Quest_0-0") });
        EngineLoop.RunSeconds(1f);
        Assert.Equal(new LevelData(0, 0, -1), Scene.Get<LevelData>(Scene.Shown<QuestPopup>(), "_questData"));
    }

    [Fact]
    public void TheStoryLeadsIntoTheFirstLevelWhoseSceneTheHostFillsAndAHiddenPopupCantBePressed()
    {
        Scene.Fresh();
        Scene.Launch();
        Object.FindObjectOfType<SplashControl>().PlayNow();
        EngineLoop.RunSeconds(2);
        Object.FindObjectOfType<IntroExitPopupControl>().TreeExit();
        Scene.ArriveInGameScene();

        Assert.Equal(0, GridLoader.levelLoaded);
        Assert.NotNull(GameObject.Find("Tile_4-4"));

        // The win popup waits, preloaded and hidden, and its buttons take no press.
        Program.Press(new[] { "ExitGame" });
        EngineLoop.RunSeconds(2);
        Assert.IsType<GameState>(StateMachine.State);
        Assert.Equal(0, GridLoader.levelLoaded);
    }

    [Fact]
    public void TheSplashsDebugUnlockKeepsItsStarsWhenALevelIsAttempted()
    {
        Scene.Fresh();
        Scene.Launch();
        Object.FindObjectOfType<SplashControl>().DebugUnlock();
        Scene.Play(new LevelData(0, 0, 0, string.Empty));
        Scene.FirstStep();

        // The attempt is counted on the three that the unlock set, and the level keeps its 3 stars.
        Assert.Equal(4, GameStateController.GameState.Attempts[0][0][0]);
        Assert.Equal(3, StorageMediator.GetStars(new LevelData(0, 0, 0)));
    }

    [Fact]
    public void AnOutdatedBuildShowsTheUpdatePopupAndStaysInInitState()
    {
        Scene.Fresh();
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
        Scene.Fresh();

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
