/*
 * Drives whole play flows through the game's classes: winning level (0, 0, 0) by dragging its
 * tutorial lines twice, then going on, retrying or leaving; finishing a quest; and the lives that
 * starting and quitting cost. Each test starts from Scene.Fresh and Scene.Launch, then advances
 * engine time so popups and state changes can happen before the asserts. Life timing is driven
 * through the saved "life_NextLife" preference, which PassMinutes moves back. Numbers turns a
 * LevelData into a tuple so that levels compare by value.
 */
using System.Globalization;
using System.Linq;
using UserInterface.ProductSlide;
using UserInterface.Store;

/// <summary>
/// Leaving, retrying or going on from a level, and the lives that starting one costs.
/// </summary>
public class PlayFlowTests
{
    [Fact]
    public void AfterAWinNextPlaysTheQuestsNextLevelRetryReplaysItAndBackLeavesForTheMap()
    {
        Scene.Fresh();
        Scene.Launch();
        // Each drag takes the current HintVendor tutorial line, so two drags draw both lines of
        // level (0, 0, 0).
        Scene.Play(new LevelData(0, 0, 0, string.Empty));
        Scene.Drag(HintVendor.GetTutorialLine());
        Scene.Drag(HintVendor.GetTutorialLine());
        // The win shows once the animals have walked home.
        EngineLoop.RunSeconds(5);

        Object.FindObjectOfType<WinPopupControl>().ExitGame();
        GameState next = Scene.ArriveInGameScene();
        // The level opens with its bridge tutorial, each time it is played.
        Scene.Shown<TutorialBridgePopup>().GetControl<AnimatedPopupControl>().Close();

        // Next moves on to level 1 of the same map and quest, and the loader reports level 1
        // loaded.
        Assert.Equal((0, 0, 1), Numbers(next.LevelData));
        Assert.Equal(1, GridLoader.levelLoaded);
        Assert.Equal(0, Puzzle.Instance.CompletedPoints);

        // Once started, a retry asks first and then plays the same level again.
        Scene.FirstStep();
        // FirstStep spends a move, so the level counts as started and Retry asks for confirmation.
        Object.FindObjectOfType<GameControl>().Retry();
        EngineLoop.RunSeconds(1);
        Object.FindObjectOfType<QuitConfirmationPopupControl>().ConfirmQuit();
        GameState again = Scene.ArriveInGameScene();
        Scene.Shown<TutorialBridgePopup>().GetControl<AnimatedPopupControl>().Close();

        // Each arrival builds a new GameState, even for the same level.
        Assert.NotSame(next, again);
        Assert.Equal((0, 0, 1), Numbers(again.LevelData));
        Assert.False(Puzzle.Instance.PuzzleActive);

        // Not started yet, back leaves at once.
        Object.FindObjectOfType<GameControl>().Back();
        EngineLoop.RunSeconds(2);

        Assert.IsType<MapState>(StateMachine.State);
    }

    [Fact]
    public void AReplayThatWinsTwoMoreStarsAddsBothToTheTotalShown()
    {
        Scene.Fresh();
        Scene.Launch();
        Scene.WinQuest(1);
        Scene.Play(new LevelData(0, 0, 0, string.Empty));
        Scene.Drag(HintVendor.GetTutorialLine());
        Scene.Drag(HintVendor.GetTutorialLine());
        EngineLoop.RunSeconds(6);

        // WinQuest(1) records one star, and the three-star replay adds only the difference of two,
        // so the total is 3 and not 1 + 3 = 4.
        Assert.Equal(3, GameStateController.RetrieveUserTotalStarCount());
        Assert.Equal("3", Scene.Get<Text>(Object.FindObjectOfType<WinPopupControl>(), "_starTotal").text);
    }

    [Fact]
    public void QuittingALevelOnceStartedCostsALife()
    {
        Scene.Fresh();
        Scene.Launch();
        Scene.Play(new LevelData(0, 0, 0, string.Empty));
        // Lives are read before the first move, since only a started level costs one on quitting.
        int lives = LifeTracker.Instance.Life;
        Scene.FirstStep();

        Object.FindObjectOfType<GameControl>().Back();
        QuitConfirmationPopupControl quit = Object.FindObjectOfType<QuitConfirmationPopupControl>();
        EngineLoop.Run(5);
        quit.ConfirmQuit();
        EngineLoop.RunSeconds(3);

        Assert.Equal(lives - 1, LifeTracker.Instance.Life);
        Assert.IsType<MapState>(StateMachine.State);
    }

    [Fact]
    public void WinningTheQuestsLastLevelShowsTheQuestCompleteWithASpinTokenAndThenTheTotem()
    {
        Scene.Fresh();
        Scene.Launch();
        // Levels 0 to 3 are recorded with three stars each, so the win on level 4 completes the
        // quest.
        Scene.WinQuest(3, 3, 3, 3);
        int tokens = GameStateController.GameState.SpinTokens;
        Scene.Play(new LevelData(0, 0, 4, string.Empty));
        // The level opens with its tutorial.
        Scene.Shown<TutorialMultiHomePopup>().GetControl<AnimatedPopupControl>().Close();
        // At most ten drags, stopping once the game is finished, so the number of lines need not
        // be known.
        for (int line = 0; line < 10 && !Puzzle.Instance.GameFinished; line++)
        {
            Scene.Drag(HintVendor.GetTutorialLine());
        }
        EngineLoop.RunSeconds(5);

        Object.FindObjectOfType<WinPopupControl>().ExitGame();
        EngineLoop.RunSeconds(2);

        // Completing the quest adds exactly one spin token.
        Assert.Equal(tokens + 1, GameStateController.GameState.SpinTokens);
        QuestPopupControl complete = Object.FindObjectOfType<QuestPopupControl>();
        Assert.Equal(3, Scene.Get<Animator>(Scene.Get<QuestCompleteStars>(complete, "_starDisp"), "_starAnimator").GetInteger("Stars"));
        complete.Close();
        EngineLoop.RunSeconds(3);

        Assert.IsType<TotemState>(StateMachine.State);
    }

    [Fact]
    public void WithNoLifeLeftTheQuestPopupOpensTheLifePopupUntilALifeComesBack()
    {
        Scene.Fresh();
        Scene.Launch();
        // With no lives left, PlayLevel opens the life popup instead of a game state.
        GameStateController.GameState.Lives = 0;
        PopupMachine.Spawn(new QuestPopup(new LevelData(0, 0, -1)));
        EngineLoop.RunSeconds(1);
        QuestPopupControl quest = Object.FindObjectOfType<QuestPopupControl>();

        quest.PlayLevel();
        EngineLoop.RunSeconds(1);

        Assert.Null(StateMachine.State as GameState);
        LifePopupControl life = Scene.Shown<LifePopup>().GetControl<LifePopupControl>();
        Assert.Equal("0/5", Scene.Get<Text>(life, "_livesText").text);
        // The refill clock shows under thirty minutes, which is why PassMinutes(30) below brings a
        // life back.
        Assert.StartsWith("29:", Scene.Get<Text>(life, "_timeText").text);

        // Its buy opens the store on the lives pack.
        life.BuyLives();
        EngineLoop.RunSeconds(1);
        Assert.Equal(new[] { "5 Lives" }, Object.FindObjectsOfType<ProductSlideControl>().Select(slide => Scene.Get<Text>(slide, "_nameText").text));

        // Half an hour later a life is back, and the popup's play button says so.
        Object.FindObjectOfType<StorePopupControl>().Close();
        life.Close();
        PassMinutes(30);
        EngineLoop.RunSeconds(2);

        Assert.Equal(1, LifeTracker.Instance.Life);
        // Once a life is back, the play button text returns to the localized QUEST_Play string.
        Assert.Equal(I2.Loc.ScriptLocalization.Get("QUEST_Play"), Scene.Get<Text>(quest, "_playText").text);

        quest.PlayLevel();
        EngineLoop.RunSeconds(2);

        Assert.Equal((0, 0, 0), Numbers(Assert.IsType<GameState>(StateMachine.State).LevelData));
    }

    [Fact]
    public void TheRefillClockRunsOnAcrossARestartUpToTheMaxAndUnlimitedLivesAreNeverTaken()
    {
        Scene.Fresh();
        Scene.Launch();
        // Two lives are taken from the five a new player has, leaving 3.
        LifeTracker.Instance.TakeLife(1);
        LifeTracker.Instance.TakeLife(1);
        TimeSpan remaining = LifeTracker.Instance.GetRemaining();

        Scene.Restart();
        UserController.Login(null);

        Assert.Equal(3, LifeTracker.Instance.Life);
        // The clock kept running across the restart: the time left may have dropped by up to five
        // seconds, but never grows.
        Assert.InRange(LifeTracker.Instance.GetRemaining(), remaining - TimeSpan.FromSeconds(5), remaining);

        // Two hours closed bring back the two lives and no more.
        PassMinutes(120);
        Assert.Equal(5, LifeTracker.Instance.Life);

        // A maximum of -1 makes lives unlimited, so TakeLife leaves the count at 5.
        GameStateController.GameState.MaxLives = -1;
        LifeTracker.Instance.TakeLife(1);
        Assert.Equal(5, LifeTracker.Instance.Life);
    }

    // Moves the saved time of the next life back, as if the minutes had gone by.
    private static void PassMinutes(int minutes)
    {
        // The time of the next life is saved as a tick count written with the invariant culture,
        // so it is parsed the same way.
        long next = long.Parse(PlayerPrefs.GetString("life_NextLife"), CultureInfo.InvariantCulture);
        // Thirty minutes is 30 × 60 × 10,000,000 = 18,000,000,000 ticks, taken off the saved time,
        // so the life is due that much sooner.
        PlayerPrefs.SetString("life_NextLife", (next - TimeSpan.FromMinutes(minutes).Ticks).ToString(CultureInfo.InvariantCulture));
    }

    private static (int, int, int) Numbers(LevelData level)
    {
        // A tuple compares by value in Assert.Equal, field by field.
        return (level.map, level.quest, level.level);
    }
}
