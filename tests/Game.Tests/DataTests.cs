using System;
using System.Collections.Generic;
using System.IO;
using ParseModule;
using ParseModule.LocalData;
using UnityEngine;
using UserInterface;
using Xunit;

/// <summary>
/// The player's data, messages and analytics, through the game's own classes.
/// </summary>
public class DataTests
{
    private static void Fresh()
    {
        EngineLoop.Reset();
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "DataTests_" + Guid.NewGuid().ToString("N"));
        new GameObject("Reachability").AddComponent<Reachability>();
        UserController.Login(null);
    }

    [Fact]
    public void ProgressAndWalletAreKeptAcrossARestart()
    {
        Fresh();
        GameStateController.UpdateLevelScore(new LevelData(0, 0, 0), 150f, 3, null);
        WalletController.Currency += 40;
        WalletController.AddDurablePurchase("animal_fox");
        GameStateController.UpdateVirtualGoods(GameStateController.VirtualGoodType.SpinToken, 2);

        // A restart: the player's data is read again from disk.
        bool loggedIn = false;
        UserController.Login(() => loggedIn = true);

        Assert.True(loggedIn);
        Assert.Equal(0, StorageMediator.Progress.CompareTo(new LevelData(0, 0, 0)));
        Assert.Equal(3, StorageMediator.GetStars(new LevelData(0, 0, 0)));
        Assert.Equal(150f, StorageMediator.GetScore(0, 0, 0).score);
        Assert.Equal(40, WalletController.Currency);
        Assert.Contains("animal_fox", WalletController.Wallet.DurablePurchases);
        Assert.Equal(2, GameStateController.GameState.SpinTokens);
        // A new player starts with three hints.
        Assert.Equal(3, GameStateController.GameState.Hints);
    }

    [Fact]
    public void WalletRefusesASpendLargerThanTheBalance()
    {
        Fresh();
        WalletController.Currency += 10;
        int shown = -1;
        WalletController.CurrencyUpdatedHandler onUpdate = value => shown = value;
        WalletController.CurrencyUpdatedEvent += onUpdate;

        WalletController.Currency -= 25;
        Assert.Equal(10, WalletController.Currency);
        Assert.Equal(-1, shown);

        WalletController.Currency -= 4;
        WalletController.CurrencyUpdatedEvent -= onUpdate;
        Assert.Equal(6, WalletController.Currency);
        Assert.Equal(6, shown);
    }

    [Fact]
    public void AMessageIsReadBackAsWrittenAndALifeMessageGivesALife()
    {
        Fresh();
        var written = new Message("Life") { senderId = "friend-1", recipientId = "me" };
        SocialConduit.ReturnRetainedMessages(new List<Message> { written });

        List<Message> read = FileIO.Deserialize<List<Message>>(FileIO.ReadFromDisk<byte[]>("Messages"));
        Assert.Single(read);
        Assert.Equal("Life", read[0].type);
        Assert.Equal("friend-1", read[0].senderId);
        Assert.Equal("me", read[0].recipientId);
        Assert.Equal(written.sent, read[0].sent);

        int lives = GameStateController.GameState.Lives;
        UserInterface.MessageSlide.MessageSlideData data = MessageTypes.GetData(new LinkedMessage(read[0], null));
        Assert.Equal("friend-1", data.avatarId);
        data.onAccept(false);
        Assert.Equal(lives + 1, GameStateController.GameState.Lives);
    }

    [Fact]
    public void AnAnalyticsEventIsRecordedWithItsArguments()
    {
        Fresh();
        var control = new GameObject("RatePopup").AddComponent<RateAppPopupControl>();
        int before = AnalyticsEventHandler.Fired.Count;

        control.RateNo();

        AnalyticsEventHandler.FiredEvent fired = AnalyticsEventHandler.Fired[before];
        Assert.Equal("Rate App", fired.name);
        Assert.Equal(new object[] { "No" }, fired.args);
    }

    [Fact]
    public void LevelFilesShippedInBundlesLoadThroughTheAssetLibrary()
    {
        Fresh();
        bool done = false;
        AssetLibrary.Initialize(() => done = true);

        Assert.True(done);
        Assert.True(AssetLibrary.BundleExists("advpuzzles_01"));
        TextAsset level = AssetLibrary.Load<TextAsset>("level_0_R_0");
        Assert.Equal("level_0_R_0", level.name);
        PuzzleData puzzle = FileIO.Deserialize<PuzzleData>(level.bytes, true);
        Assert.True(puzzle.spriteIds.Count > 0);
    }
}
