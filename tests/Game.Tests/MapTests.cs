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
    /// Two maps, each of two quests of two levels, with an empty player.
    /// </summary>
    private static void Fresh()
    {
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "MapTests_" + Guid.NewGuid().ToString("N"));
        EngineLoop.Reset();
        InScene();
        UserController.Login(null);
        MapConstants.SetPuzzleBreakdown(new Breakdown { breakdown = new[] { new[] { 2, 2 }, new[] { 2, 2 } } });
    }

    [Fact]
    public void QuestPopupShowsEachLevelsStarsFromThePlayersData()
    {
        Fresh();
        GameStateController.UpdateLevelScore(new LevelData(0, 1, 0), 120f, 2, null);

        // The popup's level buttons, as its prefab holds them.
        QuestPopupControl template = Resources.Load<QuestPopupControl>("QuestPopup");
        Set(template, "_questButtons", Children<Button>(template, 2));
        Set(template, "_questGridSizes", Children<Text>(template, 2));
        Set(template, "_selectedOverlays", Children<Transform>(template, 2).Select(t => t.gameObject).ToArray());
        Set(template, "_clearedOverlays", Children<Transform>(template, 2).Select(t => t.gameObject).ToArray());
        StarControl[] rows = Children<StarControl>(template, 2);
        foreach (StarControl row in rows)
        {
            Set(row, "_stars", Children<Transform>(row, 3).Select(t => t.gameObject).ToArray());
        }
        Set(template, "_questStars", rows);

        PopupMachine.Spawn(new QuestPopup(new LevelData(0, 1, -1)));

        QuestPopupControl control = Object.FindObjectOfType<QuestPopupControl>();
        StarControl[] shown = (StarControl[])Get(control, "_questStars");
        Assert.Equal(2, ActiveStars(shown[0]));
        Assert.Equal(0, ActiveStars(shown[1]));
        // The first level without stars is the one offered.
        Assert.True(((GameObject[])Get(control, "_selectedOverlays"))[1].activeSelf);
    }

    [Fact]
    public void RoadblockBlocksTheNextMapUntilItsLevelsAreWon()
    {
        Fresh();
        for (int quest = 0; quest < 2; quest++)
        {
            for (int level = 0; level < 2; level++)
            {
                GameStateController.UpdateLevelScore(new LevelData(0, quest, level), 100f, 3, null);
            }
        }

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
    public void BestiaryPageUnlockIsAnnouncedOnceAndKept()
    {
        Fresh();
        for (int quest = 0; quest < 2; quest++)
        {
            for (int level = 0; level < 2; level++)
            {
                GameStateController.UpdateLevelScore(new LevelData(0, quest, level), 100f, 3, null);
            }
        }
        GameStateController.UpdateLevelScore(new LevelData(1, 0, 0), 100f, 3, null);

        BestiaryMediator.PopupNextUnlock();

        UnlockPopup popup = Object.FindObjectOfType<UnlockPopupControl>().GetPopup<UnlockPopup>();
        Assert.False(popup.IsPuzzle);
        Assert.Equal(15, popup.GetEntry().starRequirement);
        Assert.True(popup.GetEntry().IsUnlocked);

        // After a restart the page is still open and is not announced again.
        EngineLoop.Reset();
        InScene();
        UserController.Login(null);
        BestiaryMediator.PopupNextUnlock();

        Assert.Null(Object.FindObjectOfType<UnlockPopupControl>());
        Assert.True(BestiaryData.GetEntry(0, 1).IsUnlocked);
        Assert.False(BestiaryData.GetEntry(1, 0).IsUnlocked);
    }

    [Fact]
    public void TotemSpinPutsItsRewardInThePlayersData()
    {
        Fresh();
        GameStateController.GameState.SpinTokens = 1;
        new GameObject("Totem").AddComponent<TotemMachine>();
        Slider slider = new GameObject("Lever Slider").AddComponent<Slider>();
        new GameObject("Lever").AddComponent<TotemLever>().Init(slider);

        slider.value = 1f;
        EngineLoop.Step();

        Assert.Equal(0, GameStateController.GameState.SpinTokens);
        Assert.True(TotemMachine.Instance.spinning);

        EngineLoop.RunSeconds(4f);

        TotemRewardPacket packet = Object.FindObjectOfType<PurchaseSuccessPopupControl>().GetPopup<PurchaseSuccessPopup>().TotemPacket;
        Assert.True(packet.to > packet.from);
        Assert.Equal(packet.to, Held(packet.type));
    }

    [Fact]
    public void LegendShowsNewAnimalsOnlyUntilItIsOpened()
    {
        Fresh();
        GameStateController.GameState.IntroducedAnimals = 2;
        LegendDisplay display = new GameObject("Legend Button").AddComponent<LegendDisplay>();
        display._legendLabel = new GameObject("Label").AddComponent<Text>();
        display._legendIndicator = new GameObject("Indicator");
        EngineLoop.Step();

        Assert.True(display._legendIndicator.activeSelf);
        Assert.Equal("2", display._legendLabel.text);

        PopupMachine.Spawn(new LegendPopup());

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

    private static int ActiveStars(StarControl row)
    {
        return ((GameObject[])Get(row, "_stars")).Count(star => star.activeSelf);
    }

    private static T[] Children<T>(Component parent, int amount) where T : Component
    {
        T[] children = new T[amount];
        for (int i = 0; i < amount; i++)
        {
            GameObject child = new GameObject(typeof(T).Name + i);
            child.transform.SetParent(parent.transform, false);
            children[i] = typeof(T) == typeof(Transform) ? (T)(Component)child.transform : child.AddComponent<T>();
        }
        return children;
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
