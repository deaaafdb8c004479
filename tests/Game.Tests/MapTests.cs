using System.Linq;

/// <summary>
/// The map, bestiary, totem and legend, driven through the game's own classes.
/// </summary>
public class MapTests
{
    [Fact]
    public void MapShowsEachQuestsStarsAndTheQuestPopupEachLevels()
    {
        Scene.Fresh();
        Scene.Launch();
        Scene.WinQuest(3, 2, 2, 2, 1);

        StateMachine.LoadNewState(new MapState(true));
        EngineLoop.RunSeconds(3f);
        WorldMapTiler tiler = Object.FindObjectOfType<WorldMapTiler>();
        Camera camera = Camera.main;

        // The acorns held show on the map.
        Assert.Equal(WalletController.Currency.ToString(), Object.FindObjectOfType<GoldDisplay>()._goldLabel.text);
        // Maps 0 to 2 are loaded around the player, who stands at map 0's roadblock.
        Assert.Equal(new[] { 0, 1, 2 }, tiler.MapsLoaded);
        Assert.Equal(2, ActiveStars(Scene.Get<object>(tiler.GetIcon(0, 0), "_stars")));
        Assert.True(Scene.Get<GameObject>(tiler.GetIcon(1, 0), "_locked").activeSelf);
        Assert.Same(tiler.GetIcon(0, 1), tiler.FindActiveRoadblock());
        Assert.Equal(tiler.GetIconPosition(0, 1).z, camera.transform.position.z);

        // Scrolled far off, the quick scroll arrow brings the view back.
        CenterMapToPosition center = Object.FindObjectOfType<CenterMapToPosition>();
        camera.transform.position = new Vector3(0f, 0f, 90f);
        EngineLoop.RunSeconds(1f);
        Assert.True(center.ShowScrollDown);
        center.QuickScroll();
        Assert.Equal(tiler.GetIconPosition(0, 1).z, camera.transform.position.z);

        PopupMachine.Spawn(new QuestPopup(new LevelData(0, 0, -1)));

        QuestPopupControl popup = Object.FindObjectOfType<QuestPopupControl>();
        Assert.Equal(new[] { 3, 2, 2, 2, 1 }, Scene.Get<StarControl[]>(popup, "_questStars").Select(ActiveStars));
        // Every level is starred, so the first is offered.
        Assert.True(Scene.Get<GameObject[]>(popup, "_selectedOverlays")[0].activeSelf);
    }

    [Fact]
    public void CloudsBehindTheViewKeepDriftingWhenTheyCannotRespawnPastTheCloudEdge()
    {
        Scene.Fresh();
        Scene.Launch();
        StateMachine.LoadNewState(new MapState(true));
        EngineLoop.RunSeconds(3f);
        Transform[] clouds = Object.FindObjectOfType<CloudBox>().GetComponentsInChildren<Cloud>().Select(cloud => cloud.transform).ToArray();
        float[] before = clouds.Select(cloud => cloud.position.z).ToArray();

        // The view scrolled to the top of the world, just under the cloud edge (z 127.5 for a new
        // player): the first cloud left behind respawns ahead of it, the next would pass the edge.
        Object.FindObjectOfType<WorldScroller>().CenterCamToZPos(WorldMapTiler.Instance.WorldHeight);
        EngineLoop.RunSeconds(1f);

        Assert.True(clouds[0].position.z > Camera.main.transform.position.z);
        // The others stay behind and still drift.
        Assert.InRange(before[1] - clouds[1].position.z, 0.15f, 0.25f);
        Assert.InRange(before[2] - clouds[2].position.z, 0.15f, 0.25f);
    }

    [Fact]
    public void BestiaryTurnsItsTabsAndPagesAndAnnouncesAnUnlockedPageOnce()
    {
        Scene.Fresh();
        Scene.Launch();
        Scene.WinQuest(3, 3, 3, 3, 3);

        StateMachine.State = new BestiaryState(BestiaryState.FromState.Map);
        EngineLoop.RunSeconds(0.5f);
        BestiaryControl book = Object.FindObjectOfType<BestiaryControl>();
        // The store's introduction on the first visit.
        Object.FindObjectOfType<AnimalStoreIntroPopupControl>().ButtonOkay();

        // The store page: the medals of the chosen path, a page of them at a time.
        book.SelectBookTab(1);
        EngineLoop.RunSeconds(0.5f);
        int path1 = ProductList.AnimalProducts.Count(animal => animal.Path == 1);
        Assert.Equal(path1, Object.FindObjectsOfType<BestiaryMedal>().Length);
        // Each terrain shows its own animal.
        book.SelectBookTab(5);
        EngineLoop.RunSeconds(0.5f);
        Assert.Equal(I2.Loc.ScriptLocalization.Get("ANIMAL_5"), Scene.Get<Text>(Object.FindObjectOfType<BestiaryAnimalDisplay>(), "_name").text);

        // The diary: 15 stars open the second page of the first category.
        book.SelectDiaryTab();
        book.SelectBookTab(1);
        EngineLoop.RunSeconds(0.5f);
        Text[] texts = Object.FindObjectOfType<BestiaryDisplay>().GetComponentsInChildren<Text>();
        Assert.Contains(texts, text => text.text == I2.Loc.ScriptLocalization.Get("BEST_RiverName"));

        // Back on the map the page is announced, and after a restart it is not announced again.
        book.BackToMenu();
        EngineLoop.RunSeconds(2f);
        UnlockPopupControl chest = Object.FindObjectOfType<UnlockPopupControl>();
        Assert.Equal(15, chest.GetPopup<UnlockPopup>().GetEntry().starRequirement);
        // The first tap opens the chest; the popup stays.
        chest.TapChest();
        EngineLoop.RunSeconds(1f);
        Assert.NotNull(Object.FindObjectOfType<UnlockPopupControl>());

        Scene.Restart();
        UserController.Login(null);
        BestiaryMediator.PopupNextUnlock();

        Assert.Null(Object.FindObjectOfType<UnlockPopupControl>());
        Assert.True(BestiaryData.GetEntry(0, 1).IsUnlocked);
        Assert.False(BestiaryData.GetEntry(0, 2).IsUnlocked);
    }

    [Fact]
    public void AnAnimalFromAChestIsChosenThroughTheBestiaryTutorialAndPlayedInTheNextLevel()
    {
        Scene.Fresh();
        Scene.Launch();
        StateMachine.LoadNewState(new MapState(true));
        EngineLoop.RunSeconds(3f);

        // The first map's chest holds the tutorial's animal.
        Program.Drag(new[] { GameObject.Find("Chest") });
        EngineLoop.RunSeconds(1f);
        Object.FindObjectOfType<UnlockAnimalPopupControl>().TapTryNow();
        EngineLoop.RunSeconds(2f);
        // The intro's callback starts the tutorial, whose cover taps the animal's medal.
        Object.FindObjectOfType<AnimalStoreIntroPopupControl>().ButtonOkay();
        EngineLoop.RunSeconds(0.5f);
        Object.FindObjectOfType<BestiaryTutorialCover>().Tapped();

        Assert.Equal(I2.Loc.ScriptLocalization.Get("ANIMAL_21"), Scene.Get<Text>(Object.FindObjectOfType<BestiaryAnimalDisplay>(), "_name").text);
        Object.FindObjectOfType<BestiaryControl>().BackToMenu();
        EngineLoop.RunSeconds(2f);
        Scene.Play(new LevelData(0, 0, 0));
        Assert.NotNull(GameObject.Find("Animal_21(Clone)"));
    }

    [Fact]
    public void TotemSpinPutsItsRewardInThePlayersData()
    {
        Scene.Fresh();
        Scene.Launch();
        GameStateController.GameState.SpinTokens = 1;
        int held = Held();
        StateMachine.State = new TotemState();
        EngineLoop.Step();
        Text spins = Object.FindObjectOfType<TotemSpinDisplay>()._spinsLabel;
        Assert.Equal("1", spins.text);

        // The lever pulled all the way down.
        Scene.Get<Slider>(Object.FindObjectOfType<TotemControl>(), "_totemSlider").value = 1f;
        EngineLoop.Step();

        Assert.Equal(0, GameStateController.GameState.SpinTokens);
        Assert.Equal("0", spins.text);
        Assert.True(TotemMachine.Instance.spinning);

        EngineLoop.RunSeconds(4f);

        PurchaseSuccessPopupControl popup = Object.FindObjectOfType<PurchaseSuccessPopupControl>();
        TotemRewardPacket packet = popup.GetPopup<PurchaseSuccessPopup>().TotemPacket;
        Assert.True(packet.to > packet.from);
        Assert.Equal(held - 1 + packet.to - packet.from, Held());
        // The popup shows the prize's icon, and closing it ends the spin.
        Assert.True(Scene.Get<GameObject[]>(Object.FindObjectOfType<PurchaseSuccessTotemReward>(), "_icons")[(int)packet.type].activeSelf);
        popup.Close();
        Assert.False(TotemMachine.Instance.spinning);
    }

    [Fact]
    public void LegendShowsNewAnimalsOnlyUntilItIsOpened()
    {
        Scene.Fresh();
        Scene.Launch();
        // The first level introduces its animal.
        Scene.Play(new LevelData(0, 0, 0));
        LegendDisplay display = Object.FindObjectOfType<LegendDisplay>();

        Assert.True(display._legendIndicator.activeSelf);
        Assert.Equal("1", display._legendLabel.text);

        Object.FindObjectOfType<GameControl>().ShowLegend();

        Assert.False(display._legendIndicator.activeSelf);
        Assert.Equal("0", display._legendLabel.text);
        Assert.False(LegendStorage.IsSeenLower());
    }

    // Everything that the totem gives, counted together.
    private static int Held()
    {
        ParseModule.LocalData.GameState state = GameStateController.GameState;
        return state.Lives + state.Hints + state.RevealLocationBooster + state.SpinTokens;
    }

    private static int ActiveStars(object row)
    {
        return Scene.Get<GameObject[]>(row, "_stars").Count(star => star.activeSelf);
    }
}
