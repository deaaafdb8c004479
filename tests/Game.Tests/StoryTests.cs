using System.Linq;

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
    public void EachTutorialOfTheFirstQuestShowsOnTheLevelWithItsFeature()
    {
        Scene.Fresh();
        Scene.Launch();

        // The first level asks the new player to draw; the others open their tutorial popups.
        Scene.Play(new LevelData(0, 0, 0));
        Assert.Empty(TutorialsShown());
        Assert.Equal(I2.Loc.ScriptLocalization.Get("GAME_PathInstruct"), Scene.Get<Text>(Object.FindObjectOfType<GameControl>(), "_errorText").text);

        string[] tutorials = { "TutorialBridgePopup", "TutorialFoodPopup", "TutorialHintPopup", "TutorialMultiHomePopup" };
        for (int level = 1; level < 5; level++)
        {
            Scene.Play(new LevelData(0, 0, level));
            PopupControl[] shown = TutorialsShown();
            Assert.Equal(new[] { tutorials[level - 1] }, shown.Select(control => control.Base.GetType().Name));
            // The new player closes it.
            shown[0].Close();
        }
    }

    [Fact]
    public void TheTutorialPointerMovesOnToTheNextLineOnceALineIsDrawn()
    {
        Scene.Fresh();
        Scene.Launch();
        Scene.Play(new LevelData(0, 0, 0));
        List<GridElement> first = HintVendor.GetTutorialLine();
        Assert.Equal(first[0].transform.position, PointerPath()[0]);

        Scene.Drag(first);

        List<GridElement> next = HintVendor.GetTutorialLine();
        Assert.NotEqual(first[0], next[0]);
        Assert.Equal(next[0].transform.position, PointerPath()[0]);
    }

    private static List<Vector3> PointerPath()
    {
        return Scene.Get<List<Vector3>>(Object.FindObjectOfType<TutorialPointerPath>(), "_points");
    }

    private static PopupControl[] TutorialsShown()
    {
        return Object.FindObjectsOfType<PopupControl>().Where(control => control.Base != null && control.Base.GetType().Name.StartsWith("Tutorial")).ToArray();
    }
}
