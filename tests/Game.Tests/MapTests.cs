using System;
using System.IO;
using System.Linq;
using System.Reflection;
using ParseModule;
using UnityEngine;
using UnityEngine.UI;
using UserInterface;
using UserInterface.System;
using Xunit;

using Object = UnityEngine.Object;

/// <summary>
/// The map, roadblocks, bestiary, totem and legend, driven through the game's own classes.
/// </summary>
public class MapTests
{
    /// <summary>
    /// An empty player with the shipped levels (two bundles: four maps, each of one quest of five
    /// levels), as the download state makes them ready.
    /// </summary>
    private static void Fresh()
    {
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "MapTests_" + Guid.NewGuid().ToString("N"));
        EngineLoop.Reset();
        InScene();
        UserController.Login(null);
        AssetLibrary.Initialize(() => QuestBreakdown.Generate(null));
    }

    /// <summary>
    /// The five levels of map 0's quest won with these stars.
    /// </summary>
    private static void WinQuest(params int[] stars)
    {
        for (int level = 0; level < stars.Length; level++)
        {
            GameStateController.UpdateLevelScore(new LevelData(0, 0, level), 100f, stars[level], null);
        }
    }

    [Fact]
    public void MapShowsEachQuestsStarsAndTheQuestPopupEachLevels()
    {
        Fresh();
        WinQuest(3, 2, 2, 2, 1);

        // What the map scene holds.
        Camera camera = new GameObject("Main Camera").AddComponent<Camera>();
        new GameObject("Scroller").AddComponent<WorldScroller>();
        CloudBox clouds = new GameObject("Clouds").AddComponent<CloudBox>();
        clouds.cloudPrefabs = new[] { new GameObject("Cloud", typeof(Cloud)) };
        clouds.cam = camera.transform;
        new GameObject("Cloud Wall").AddComponent<CloudWall>();
        WorldMapTiler tiler = new GameObject("World").AddComponent<WorldMapTiler>();
        tiler.decorator = tiler.gameObject.AddComponent<WorldMapDecorator>();

        StateMachine.State = new MapState(true);
        EngineLoop.RunSeconds(1f);

        // Maps 0 to 2 are loaded around the player, who stands at map 0's roadblock.
        Assert.Equal(new[] { 0, 1, 2 }, tiler.MapsLoaded);
        Assert.Equal(2, ActiveStars(Get(tiler.GetIcon(0, 0), "_stars")));
        Assert.True(((GameObject)Get(tiler.GetIcon(1, 0), "_locked")).activeSelf);
        Assert.Same(tiler.GetIcon(0, 1), tiler.FindActiveRoadblock());
        Assert.Equal(tiler.GetIconPosition(0, 1).z, camera.transform.position.z);

        // Scrolled far off, the quick scroll arrow brings the view back.
        CenterMapToPosition center = new GameObject("Quick Scroll").AddComponent<CenterMapToPosition>();
        Set(center, "_quickScrollUp", new GameObject("Up"));
        Set(center, "_quickScrollDown", new GameObject("Down"));
        EngineLoop.Step();
        camera.transform.position = new Vector3(0f, 0f, 90f);
        EngineLoop.RunSeconds(1f);
        Assert.True(center.ShowScrollDown);
        center.QuickScroll();
        Assert.Equal(tiler.GetIconPosition(0, 1).z, camera.transform.position.z);

        PopupMachine.Spawn(new QuestPopup(new LevelData(0, 0, -1)));

        QuestPopupControl popup = Object.FindObjectOfType<QuestPopupControl>();
        Assert.Equal(new[] { 3, 2, 2, 2, 1 }, ((StarControl[])Get(popup, "_questStars")).Select(ActiveStars));
        // Every level is starred, so the first is offered.
        Assert.True(((GameObject[])Get(popup, "_selectedOverlays"))[0].activeSelf);
    }

    [Fact]
    public void RoadblockBlocksTheNextMapUntilItsLevelsAreWon()
    {
        Fresh();
        WinQuest(3, 3, 3, 3, 3);

        RoadBlockIcon roadblock = Object.Instantiate(Resources.Load<RoadBlockIcon>("Roadblock"));
        roadblock.Init(new LevelData(0, -1, 0));
        Icon nextMap = Object.Instantiate(Resources.Load<Icon>("Node"));
        nextMap.Init(new LevelData(1, 0, -1));

        Assert.True(roadblock.IsCurrent());
        Assert.True(((GameObject)Get(nextMap, "_locked")).activeSelf);

        // Opening the road is refused until every goblin level is won.
        PopupMachine.Spawn(new RoadblockLevelsPopup(new LevelData(0, -1, 0)));
        RoadblockLevelsPopupControl levels = Object.FindObjectOfType<RoadblockLevelsPopupControl>();
        levels.Unblock();
        Assert.True(roadblock.IsCurrent());

        GameStateController.GameState.RbQuestsCompleted = StorageMediator.LevelsPerRoadblock;
        levels.SetData(new LevelData(0, -1, 0));
        levels.Unblock();

        Assert.False(roadblock.IsCurrent());
        Assert.Equal(new LevelData(1, 0, 0), StorageMediator.UnlockedProgress);
        nextMap.Refresh();
        Assert.False(((GameObject)Get(nextMap, "_locked")).activeSelf);
    }

    [Fact]
    public void BestiaryTurnsItsTabsAndPagesAndAnnouncesAnUnlockedPageOnce()
    {
        Fresh();
        WinQuest(3, 3, 3, 3, 3);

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

        // The diary: 15 stars open the second page of the first category.
        book.SelectDiaryTab();
        book.SelectBookTab(1);
        EngineLoop.RunSeconds(0.5f);
        Text[] texts = Object.FindObjectOfType<BestiaryDisplay>().GetComponentsInChildren<Text>();
        Assert.Contains(texts, text => text.text == I2.Loc.ScriptLocalization.Get("BEST_RiverName"));

        // Back on the map (the book's escape blocker is hidden, as its prefab holds it) the page is
        // announced, and after a restart it is not announced again.
        ((GameObject)Get(book, "_escapeActiveDependancy")).SetActive(false);
        book.BackToMenu();
        EngineLoop.RunSeconds(2f);
        UnlockPopup popup = Object.FindObjectOfType<UnlockPopupControl>().GetPopup<UnlockPopup>();
        Assert.Equal(15, popup.GetEntry().starRequirement);

        EngineLoop.Reset();
        InScene();
        UserController.Login(null);
        BestiaryMediator.PopupNextUnlock();

        Assert.Null(Object.FindObjectOfType<UnlockPopupControl>());
        Assert.True(BestiaryData.GetEntry(0, 1).IsUnlocked);
        Assert.False(BestiaryData.GetEntry(0, 2).IsUnlocked);
    }

    [Fact]
    public void TotemSpinPutsItsRewardInThePlayersData()
    {
        Fresh();
        GameStateController.GameState.SpinTokens = 1;
        StateMachine.State = new TotemState();
        EngineLoop.Step();

        // The lever pulled all the way down.
        ((Slider)Get(Object.FindObjectOfType<TotemControl>(), "_totemSlider")).value = 1f;
        EngineLoop.Step();

        Assert.Equal(0, GameStateController.GameState.SpinTokens);
        Assert.True(TotemMachine.Instance.spinning);

        EngineLoop.RunSeconds(4f);

        PurchaseSuccessPopupControl popup = Object.FindObjectOfType<PurchaseSuccessPopupControl>();
        TotemRewardPacket packet = popup.GetPopup<PurchaseSuccessPopup>().TotemPacket;
        Assert.True(packet.to > packet.from);
        Assert.Equal(packet.to, Held(packet.type));
        // The popup shows the prize's icon, and closing it ends the spin.
        Assert.True(((GameObject[])Get(Object.FindObjectOfType<PurchaseSuccessTotemReward>(), "_icons"))[(int)packet.type].activeSelf);
        popup.Close();
        Assert.False(TotemMachine.Instance.spinning);
    }

    [Fact]
    public void LegendShowsNewAnimalsOnlyUntilItIsOpened()
    {
        // The first level introduces its animal.
        RoadblockTests.Play(new LevelData(0, 0, 0));
        LegendDisplay display = Object.FindObjectOfType<LegendDisplay>();

        Assert.True(display._legendIndicator.activeSelf);
        Assert.Equal("1", display._legendLabel.text);

        Object.FindObjectOfType<GameControl>().ShowLegend();

        Assert.False(display._legendIndicator.activeSelf);
        Assert.Equal("0", display._legendLabel.text);
        Assert.False(LegendStorage.IsSeenLower());
    }

    private static int Held(TotemRewardPacket.Type type)
    {
        switch (type)
        {
            case TotemRewardPacket.Type.Life:
                return GameStateController.GameState.Lives;
            case TotemRewardPacket.Type.Hint:
                return GameStateController.GameState.Hints;
            case TotemRewardPacket.Type.Booster:
                return GameStateController.GameState.RevealLocationBooster;
            default:
                return GameStateController.GameState.SpinTokens;
        }
    }

    /// <summary>
    /// What the first scene holds and keeps: the server check and the audio pool.
    /// </summary>
    private static void InScene()
    {
        new GameObject("Reachability", typeof(Reachability), typeof(DontDestroyOnLoad));
        Object.Instantiate(Resources.Load<GameObject>("AudioPool"));
    }

    private static int ActiveStars(object row)
    {
        return ((GameObject[])Get(row, "_stars")).Count(star => star.activeSelf);
    }

    private static FieldInfo Field(object target, string name)
    {
        for (Type type = target.GetType(); type != null; type = type.BaseType)
        {
            FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (field != null)
            {
                return field;
            }
        }
        throw new MissingFieldException(target.GetType().Name, name);
    }

    private static object Get(object target, string name)
    {
        return Field(target, name).GetValue(target);
    }

    private static void Set(object target, string name, object value)
    {
        Field(target, name).SetValue(target, value);
    }
}
