/*
 * These tests drive quickplay through the Scene helpers. Play restarts the program on the same
 * data and loads a quickplay level of pack 0, sub-pack 0. Solve draws the hint's line twice, first
 * spending one step on a stub when asked, then checks that the puzzle finished. Move records are
 * read by the pack index from TranslatePackIndex(0, 0), and stars are read through
 * QuickplayMediator. Each test begins with Scene.Fresh, so records persist only across the Plays
 * within one test.
 */
using Purchasing;

/// <summary>
/// Quickplay: the shipped pack of two levels, opened from the pack list, played as quickplay
/// GameStates, its records, arrows and purchase.
/// </summary>
public class QuickplayTests
{
    /// <summary>
    /// The program started again, with the pack's level played as a quickplay GameState.
    /// </summary>
    private static void Play(int level)
    {
        // Restart keeps Fresh's data folder, so records saved by an earlier Play survive into the
        // next one.
        Scene.Restart();
        Scene.Launch();
        // The last argument marks the level as quickplay.
        Scene.Play(new LevelData(0, 0, level, true));
    }

    /// <summary>
    /// Solves the level, first spending a move on a stub of the first line when wasteful.
    /// </summary>
    private static void Solve(bool wasteful)
    {
        // The stub costs one move, so a wasteful solve counts 3 moves and a plain one counts 2, as
        // the first test asserts.
        if (wasteful)
        {
            Scene.FirstStep();
        }
        // The tutorial line is asked for again after each drag, so the second drag takes the next
        // undrawn line.
        Scene.Drag(HintVendor.GetTutorialLine());
        Scene.Drag(HintVendor.GetTutorialLine());
        // Lets the finishing frames run before GameFinished is checked.
        EngineLoop.RunSeconds(2);
        Assert.True(Puzzle.Instance.GameFinished);
    }

    [Fact]
    public void SolvedLevelKeepsBestMovesAndStarsAndOnlyABetterRunReplacesThem()
    {
        Scene.Fresh();
        Play(0);
        int packIndex = QuickplayMediator.TranslatePackIndex(0, 0);
        Solve(true);
        Assert.Equal(3, GameStateController.GetQpMovesCount(packIndex, 0));
        // Three moves give 1 star.
        Assert.Equal(1, QuickplayMediator.GetLevelStars(0, 0, 0));

        Play(0);
        // A replay shows the stored best of 3 moves.
        Assert.Equal(3, Puzzle.Instance.GetBestMoves());
        Solve(false);
        Assert.Equal(2, GameStateController.GetQpMovesCount(packIndex, 0));
        Assert.Equal(2, QuickplayMediator.GetLevelStars(0, 0, 0));

        // A worse run of 3 moves leaves the record at 2 moves and 2 stars.
        Play(0);
        Solve(true);
        Assert.Equal(2, GameStateController.GetQpMovesCount(packIndex, 0));
        Assert.Equal(2, QuickplayMediator.GetLevelStars(0, 0, 0));
    }

    [Fact]
    public void PackReachedWithItsStarsOpensFromTheListAndShowsItsLevelsWithTheirStars()
    {
        Scene.Fresh();
        Scene.Launch();
        // Three levels of map 0's quest are won with 3 stars each before the list is opened.
        Scene.WinQuest(3, 3);
        // Level 1 of the pack gets 2 stars, so it shows the full flower while level 0 shows
        // neither flower.
        GameStateController.UpdateQpStarCount(QuickplayMediator.TranslatePackIndex(0, 0), 1, 2, null);
        Object.FindObjectOfType<SplashControl>().OpenFreeplay();
        EngineLoop.RunSeconds(3);

        QuickplaySlide slide = Object.FindObjectOfType<QuickplaySlide>();
        Assert.Equal(QuickplaySlide.Status.Closed, QuickplayMediator.GetPackState(0));
        // The pack starts Closed; after these two calls and the wait, it is Open and the pack
        // state is current.
        slide.OpenPack();
        slide.OpenPack();
        EngineLoop.RunSeconds(4);

        Assert.IsType<QuickplayPackState>(StateMachine.State);
        Assert.Equal(QuickplaySlide.Status.Open, QuickplayMediator.GetPackState(0));
        // The pages are read from a serialized field, and inactive level slots are filtered out,
        // leaving the pack's two levels.
        QuickplayPackPage page = Scene.Get<QuickplayPackPage[]>(Object.FindObjectOfType<QuickplayPackControl>(), "_pages")[0];
        QuickplayPackLevel[] levels = Array.FindAll(page.GetComponentsInChildren<QuickplayPackLevel>(true), l => l.gameObject.activeSelf);
        Assert.Equal(2, levels.Length);
        Assert.False(Scene.Get<GameObject>(levels[0], "_halfFlower").activeSelf || Scene.Get<GameObject>(levels[0], "_fullFlower").activeSelf);
        Assert.True(Scene.Get<GameObject>(levels[1], "_fullFlower").activeSelf);
    }

    [Fact]
    public void ALevelOfALaterSubPackOpensThePackOnThatSubPacksPage()
    {
        Scene.Fresh();
        Scene.Launch();
        Scene.WinQuest(3);
        // A pack of two open sub-packs, of 45 and 30 levels: the first takes two pages of 30.
        QuickplayMediator.SetUp(new List<QuickPlayPackProduct> { SubPack(0, 45), SubPack(1, 30) });

        // Level 4 of sub-pack 1 follows sub-pack 0's 45 levels, which fill pages 0 and 1 of 30
        // each, so the pack opens on page 2.
        Assert.Equal(2, new QuickplayPackState(new LevelData(0, 1, 4, true)).InitialPageIndex);
        // Restores the shipped products for later tests.
        QuickplayMediator.SetUp(ProductList.AllQuickPlayProducts);
    }

    private static QuickPlayPackProduct SubPack(int subPack, int levels)
    {
        // Doubled braces escape the format braces; packIndex and subPack both take the sub-pack
        // number, and pack stays 0.
        return Newtonsoft.Json.JsonConvert.DeserializeObject<QuickPlayPackProduct>(string.Format(
            "{{\"id\":\"pack.{0}\",\"packIndex\":{0},\"pack\":0,\"subPack\":{0},\"levels\":{1},\"starRequirement\":1}}", subPack, levels));
    }

    [Fact]
    public void QuickplayLevelIsTitledWithItsPackAndItsRightArrowStopsAtThePacksLastLevel()
    {
        Scene.Fresh();
        Play(0);
        GameControl control = Object.FindObjectOfType<GameControl>();
        Assert.Equal("Garden", Scene.Get<Text>(control, "_quickplayTitle").text);
        Assert.True(Scene.Get<GameObject>(control, "_rightArrow").activeSelf);

        // Moves from level 0 to level 1, the pack's last.
        control.QuickplayRightArrow();

        GameState state = Scene.ArriveInGameScene();
        Assert.Equal(1, state.LevelData.level);
        control = Object.FindObjectOfType<GameControl>();
        Assert.False(Scene.Get<GameObject>(control, "_rightArrow").activeSelf);

        // On the last level the arrow loads nothing, so the same state stays current.
        control.QuickplayRightArrow();
        EngineLoop.RunSeconds(4);

        Assert.Same(state, StateMachine.State);
    }

    [Fact]
    public void LockedPackOpensOnlyWhenItsAcornDealIsConfirmedWithTheAcornsHeld()
    {
        Scene.Fresh();
        Scene.Launch();
        Object.FindObjectOfType<SplashControl>().OpenFreeplay();
        EngineLoop.RunSeconds(3);
        QuickplayDeal deal = Array.Find(Object.FindObjectsOfType<QuickplayDeal>(), d => Scene.Get<Product>(d, "_product").GetDefaultCurrency() == Currency.Acorn);
        int price = Scene.Get<Product>(deal, "_product").Price(Currency.Acorn);
        // One acorn short of the price.
        WalletController.Currency = price - 1;
        Assert.Equal(QuickplaySlide.Status.Locked, QuickplayMediator.GetPackState(0));

        deal.OpenDeal();
        EngineLoop.RunSeconds(1);
        Object.FindObjectOfType<QuickplayAcornPurchasePopupControl>().Confirm();
        EngineLoop.RunSeconds(1);

        Assert.Equal(QuickplaySlide.Status.Locked, QuickplayMediator.GetPackState(0));
        // The refused confirm takes no acorns.
        Assert.Equal(price - 1, WalletController.Currency);

        WalletController.Currency = price + 5;
        deal.OpenDeal();
        EngineLoop.RunSeconds(1);
        Object.FindObjectOfType<QuickplayAcornPurchasePopupControl>().Confirm();
        EngineLoop.RunSeconds(1);

        Assert.True(QuickplayMediator.PackUnlocked(0, 0));
        Assert.Equal(QuickplaySlide.Status.Closed, QuickplayMediator.GetPackState(0));
        // The price is taken from price + 5, which leaves 5.
        Assert.Equal(5, WalletController.Currency);
        Assert.Equal(I2.Loc.ScriptLocalization.Get("QPSLIDEBTN_Closed"), Scene.Get<Text>(Object.FindObjectOfType<QuickplaySlide>(), "_buttonText").text);
    }
}
