using ParseModule.LocalData;

/// <summary>
/// The player's data, through the game's own classes.
/// </summary>
public class DataTests
{
    [Fact]
    public void ProgressAndWalletAreKeptAcrossARestart()
    {
        Scene.Fresh();
        UserController.Login(null);
        GameStateController.UpdateLevelScore(new LevelData(0, 0, 0), 150f, 3, null);
        WalletController.Currency += 40;
        WalletController.AddDurablePurchase("animal_fox");
        GameStateController.UpdateVirtualGoods(GameStateController.VirtualGoodType.SpinToken, 2);

        // A restart: the player's data is read again from disk.
        Scene.Restart();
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
    public void AMessageIsReadBackAfterARestartAsItWasWritten()
    {
        Scene.Fresh();
        Message written = new Message("Challenge", "{\"map\":0,\"quest\":1,\"level\":2}") { senderId = "friend" };
        SocialConduit.ReturnRetainedMessages(new List<Message> { written });

        Scene.Restart();
        Message read = Assert.Single(SocialConduit.LinkedMessages).message;

        Assert.NotSame(written, read);
        Assert.Equal((written.type, written.data, written.senderId), (read.type, read.data, read.senderId));
    }

    [Fact]
    public void AnAnimalMetInALevelLeftAtOnceStaysCountedInTheLegendAfterARestart()
    {
        // The first level introduces its animal, the legend is looked at, and the game is closed.
        Scene.Fresh();
        Scene.Launch();
        Scene.Play(new LevelData(0, 0, 0));
        Object.FindObjectOfType<GameControl>().ShowLegend();

        Scene.Restart();
        Scene.Launch();
        // The next level introduces one more.
        Scene.Play(new LevelData(0, 0, 1));

        Assert.Equal("1", Object.FindObjectOfType<LegendDisplay>()._legendLabel.text);
    }
}
