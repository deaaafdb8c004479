using System.Reflection;
using UnityEngine.SceneManagement;

/// <summary>
/// The quest breakdown built from the shipped level bundle, a won level recorded by the level
/// analytics, the alpha lockout's hint, and the watch companion opened from its tutorial popup.
/// </summary>
public class AnalyticsTests
{
    [Fact]
    public void QuestBreakdownCountsTheShippedLevelsOfEachQuest()
    {
        // The download state goes on to the splash once the breakdown is generated.
        Scene.Fresh();
        Scene.Launch();

        Assert.NotNull(Object.FindObjectOfType<SplashControl>());
        int bundles = QuestBreakdown.MapsDownloaded();
        Assert.True(bundles >= 1);
        // Each level bundle holds two maps; map 0 has one quest of five levels (its roadblock
        // level is left out).
        Assert.Equal(2 * bundles, MapConstants.MapAmount());
        Assert.Equal(1, MapConstants.QuestAmount(0));
        Assert.Equal(5, MapConstants.PuzzleAmount(0, 0));
        Assert.True(MapConstants.IsQuestTutorial(new LevelData(0, 0, 2)));
        Assert.Equal(5, MapConstants.GridSize(new LevelData(0, 0, 4)));
    }

    [Fact]
    public void AWonLevelIsRecordedByLevelAnalytics()
    {
        // A session picked to send level analytics, with nothing recorded yet.
        BindingFlags statics = BindingFlags.NonPublic | BindingFlags.Static;
        typeof(LevelAnalytics).GetField("_shouldSubmit", statics).SetValue(null, 1);
        List<Dictionary<string, object>> recorded = new List<Dictionary<string, object>>();
        typeof(LevelAnalytics).GetField("cachedLevelAnalytics", statics).SetValue(null, recorded);
        Scene.Fresh();
        Scene.Launch();
        Scene.Play(new LevelData(0, 0, 0));

        Scene.Drag(HintVendor.GetTutorialLine());
        Scene.Drag(HintVendor.GetTutorialLine());
        EngineLoop.RunSeconds(5);

        CompletionData won = Scene.Shown<WinPopup>().CompletionData;
        Dictionary<string, object> entry = Assert.Single(recorded);
        Assert.Equal((1, won.timeTaken, won.score, 2, 3), ((int)entry["Level"], (float)entry["Time"], (float)entry["Score"], (int)entry["Moves"], (int)entry["Stars"]));
    }

    [Fact]
    public void AlphaLockoutGivesAHintFromTheThirdFailure()
    {
        Scene.Fresh();
        UserController.Login(null);
        AlphaLockout.ResetFail();
        int hints = UserController.LocalUser.GameState.Hints;

        AlphaLockout.IncreaseFail();
        AlphaLockout.IncreaseFail();
        Assert.Equal(hints, UserController.LocalUser.GameState.Hints);
        Assert.False(PlayerPrefs.HasKey("AlphaHintTutorialGiven"));

        AlphaLockout.IncreaseFail();
        Assert.Equal(hints + 1, UserController.LocalUser.GameState.Hints);
        AlphaLockout.TestHintTutorial();
        Assert.Equal(2, PlayerPrefs.GetInt("AlphaHintTutorialGiven"));
        AlphaLockout.ResetFail();
    }

    [Fact]
    public void TheWatchTutorialOpensTheViewerWithTheOwnedAnimalsAndTheGoblin()
    {
        // A new player owns the starter animals, the mouse first.
        Scene.Fresh();
        Scene.Launch();

        // As the bestiary's watch button does.
        PopupMachine.Spawn(new WatchTutorialPopup(), false);
        WatchTutorialPopupControl popup = Object.FindObjectOfType<WatchTutorialPopupControl>();
        EngineLoop.RunSeconds(0.5f);
        popup.OpenWatch();
        Scene.RunUntil(() => SceneManager.GetActiveScene().name == "AppleWatch", 5f);
        Assert.Equal("AppleWatch", SceneManager.GetActiveScene().name);

        AnimalCycle cycle = Object.FindObjectOfType<AnimalCycle>();

        Scene.RunUntil(() => StateMachine.State is WatchState && Object.FindObjectOfType<WatchControl>() != null, 5f);
        WatchControl control = Object.FindObjectOfType<WatchControl>();
        Assert.NotNull(control);
        // The owned animals, the mouse first and shown, then the goblin at a tenth of its size; one
        // pip each.
        int models = PathMediator._allAnimals.Count + 1;
        Assert.Equal(models, cycle.animalParent.childCount);
        GameObject mouse = cycle.animalParent.GetChild(0).gameObject;
        GameObject goblin = cycle.animalParent.GetChild(models - 1).gameObject;
        Assert.StartsWith("mouse", mouse.name, StringComparison.OrdinalIgnoreCase);
        Assert.StartsWith("watchgoblin", goblin.name, StringComparison.OrdinalIgnoreCase);
        Assert.True(mouse.activeSelf);
        Assert.False(goblin.activeSelf);
        Assert.Equal(0.1f, goblin.transform.localScale.x, 4);
        Transform pipRow = control.pip.transform.parent;
        Image[] pips = { control.pip.GetComponent<Image>(), pipRow.GetChild(pipRow.childCount - 1).GetComponent<Image>() };
        Assert.Same(control.selectedPip, pips[0].sprite);

        // Stepping back from the first wraps round to the goblin.
        control.Cycle(-1);
        Assert.False(mouse.activeSelf);
        Assert.True(goblin.activeSelf);
        Assert.Same(control.unselectedPip, pips[0].sprite);
        Assert.Same(control.selectedPip, pips[1].sprite);
        control.Cycle(1);
        Assert.True(mouse.activeSelf);

        control.ToggleBase();
        Assert.True(cycle.bases[1].activeSelf);
        Assert.False(cycle.bases[0].activeSelf);
        Assert.Equal(2f, cycle.animalParent.localPosition.y, 4);
    }
}
