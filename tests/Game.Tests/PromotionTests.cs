using ParseModule.LocalData;

/// <summary>
/// Daily popups, cross promotions and announcements, driven through the game's own classes.
/// </summary>
public class PromotionTests
{
    /// <summary>
    /// What the map's DailyPopupSpawner does with the vendor's answer (the spawner itself asks only
    /// for a player signed in to Facebook, and nobody is).
    /// </summary>
    private static Popup ShowDailyPopup()
    {
        Popup shown = null;
        DailyPopupVendor.GetDailyPopup((popup, onShown) =>
        {
            if (popup != null)
            {
                shown = popup;
                PopupMachine.Spawn(popup);
                onShown();
            }
        });
        EngineLoop.Step();
        return shown;
    }

    [Fact]
    public void DailyPopupIsChosenOnceADayEvenAcrossARestart()
    {
        Scene.Fresh();

        // Without Facebook friends there is nobody to send lives to, so the invite is the one shown.
        Popup shown = ShowDailyPopup();
        Assert.IsType<InviteFriendsPopup>(shown);
        Assert.NotNull(shown.GetControl<PopupControl>());

        Scene.Restart();
        Assert.Null(ShowDailyPopup());
        Assert.False(PopupMachine.IsPopupActive);
    }

    [Fact]
    public void SplashShowsASavedPromotionsOrbThatOpensItsPopup()
    {
        Scene.Fresh();
        Scene.Launch();
        // A promotion as a session's downloads save it: named in the server's config, with its bundle and its icon's.
        PlayerPrefs.SetString("Config", "{\"CrossPromotionList\":[\"PromotionSample\"]}");
        AssetDownloader.RecordAssets("PromotionSample", new[] { "PromotionSample" });
        AssetDownloader.RecordAssets("preview_PromotionSample", new[] { "preview_PromotionSample" });
        Scene.Restart();
        Scene.Launch();

        CrossPromotionOrb orb = Object.FindObjectOfType<CrossPromotionOrb>();
        Assert.True(orb.gameObject.activeInHierarchy);
        Assert.Equal("preview_promotionsample", Scene.Get<Image>(orb, "_icon").sprite.name);

        orb.Tap();
        CrossPromotionPopupControl control = Object.FindObjectOfType<CrossPromotionPopupControl>();
        CrossPromotionSpawn shown = control.GetComponentInChildren<CrossPromotionSpawn>();
        Assert.NotNull(shown);

        // A tap while it opens is ignored.
        shown.TapClose();
        EngineLoop.RunSeconds(1f);
        Assert.True(PopupMachine.IsPopupActive);

        shown.TapClose();
        EngineLoop.RunSeconds(1f);
        Assert.False(PopupMachine.IsPopupActive);
        Assert.True(control == null);
    }

    [Fact]
    public void APromotionTappedOpensTheLinkOfThePlatformItRunsOn()
    {
        Scene.Fresh();
        PopupMachine.Spawn(new CrossPromotionPopup(Resources.Load<GameObject>("PromotionSample")));
        CrossPromotionSpawn shown = Object.FindObjectOfType<CrossPromotionSpawn>();
        // The bundle's links: the fallback, iOS's and Android's.
        Scene.Set(shown, "_links", new[] { "https://promo.example", "https://promo.example/ios", "https://promo.example/android" });
        EngineLoop.RunSeconds(1f);

        System.IO.StringWriter log = new System.IO.StringWriter();
        System.IO.TextWriter console = Console.Out;
        Application.platform = RuntimePlatform.IPhonePlayer;
        Console.SetOut(log);
        try
        {
            shown.Tap();
        }
        finally
        {
            Console.SetOut(console);
            Application.platform = RuntimePlatform.Android;
        }

        Assert.Contains("OpenURL: https://promo.example/ios" + Environment.NewLine, log.ToString());
    }

    [Fact]
    public void AnnouncementHandedToTheDownloaderOpensGrantsItsRewardAndClosesOnOkay()
    {
        Scene.Fresh();
        int acorns = WalletController.Currency;

        AnnouncementDownloader.Show(new List<Announcement> { new Announcement { textInfo = "ANNOUNCE_Default", url = "https://news.example", unit = "acorn", amount = 5 } });
        AnnouncementPopupControl popup = Object.FindObjectOfType<AnnouncementPopupControl>();

        Assert.Equal(acorns + 5, WalletController.Currency);
        Assert.Equal("Announcement", popup.headerText.text);
        Assert.Equal("Take me there", popup.buttonText.text);
        Assert.True(popup.rightButton.gameObject.activeSelf);
        Assert.False(popup.imageButton.gameObject.activeSelf);

        // The extra button is its Okay.
        EngineLoop.RunSeconds(1f);
        popup.HandleBottomButtonTwo();
        EngineLoop.RunSeconds(1f);
        Assert.True(popup == null);
        Assert.False(PopupMachine.IsPopupActive);
    }
}
