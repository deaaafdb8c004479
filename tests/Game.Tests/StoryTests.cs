/// <summary>
/// The story that a new player sees, and the tutorial popups that the levels call for, through
/// the game's own classes.
/// </summary>
public class StoryTests
{
    [Fact]
    public void NewPlayersStoryRunsToItsEndAndThenStartsTheFirstLevel()
    {
        Scene.Fresh();
        Scene.Launch();

        Object.FindObjectOfType<SplashControl>().PlayNow();
        EngineLoop.RunSeconds(2);
        Assert.IsType<StoryState>(StateMachine.State);

        // The story's clips end and it asks to leave.
        Object.FindObjectOfType<IntroExitPopupControl>().TreeExit();
        Scene.RunUntil(() => !(StateMachine.State is StoryState), 2f);

        GameState level = Assert.IsType<GameState>(StateMachine.State);
        Assert.Equal(new LevelData(0, 0, 0), level.LevelData);
    }

    [Fact]
    public void LevelTaggedForTheHintTutorialPointsANewPlayerAtTheHint()
    {
        Scene.Fresh();
        Scene.Launch();
        Scene.Play(new LevelData(0, 0, 2));

        Assert.NotNull(Scene.Shown<TutorialHintPopup>());
    }
}
