using System;
using System.IO;
using System.Reflection;
using ParseModule;
using ParseModule.LocalData;
using UnityEngine;
using UserInterface.System;
using Xunit;

using Object = UnityEngine.Object;

/// <summary>
/// Daily popups, cross promotions and announcements, driven through the game's own classes.
/// </summary>
public class PromotionTests
{
    private static void Fresh()
    {
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "PromotionTests_" + Guid.NewGuid().ToString("N"));
        Restart();
    }

    /// <summary>
    /// The game starting again on the same data: the daily popups are read back from disk.
    /// </summary>
    private static void Restart()
    {
        EngineLoop.Reset();
        typeof(DailyPopupVendor).GetField("_dailyPopups", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        new GameObject("Reachability", typeof(Reachability), typeof(DontDestroyOnLoad));
        Object.Instantiate(Resources.Load<GameObject>("AudioPool"));
        EngineLoop.Step();
    }

    /// <summary>
    /// What the map's DailyPopupSpawner does with the vendor's answer.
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
        Fresh();

        // Without Facebook friends there is nobody to send lives to, so the invite is the one shown.
        Popup shown = ShowDailyPopup();
        Assert.IsType<InviteFriendsPopup>(shown);
        Assert.NotNull(shown.GetControl<PopupControl>());

        Restart();
        Assert.Null(ShowDailyPopup());
        Assert.False(PopupMachine.IsPopupActive);
    }

    [Fact]
    public void CrossPromotionPopupShowsThePromotionAndClosesWhenItDoes()
    {
        Fresh();
        // The promotion as its bundle holds it.
        GameObject promotion = new GameObject("Promotion", typeof(CrossPromotionSpawn));

        PopupMachine.Spawn(new CrossPromotionPopup(promotion));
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
    public void AnnouncementGrantsItsRewardOnOpeningAndOffersItsLink()
    {
        Fresh();
        AnnouncementPopupControl popup = Object.Instantiate(Resources.Load<AnnouncementPopupControl>("AnnouncementPopup"));
        int acorns = WalletController.Currency;

        popup.Init(new Announcement { textInfo = "ANNOUNCE_Default", url = "https://news.example", unit = "acorn", amount = 5 });

        Assert.Equal(acorns + 5, WalletController.Currency);
        Assert.Equal("Announcement", popup.headerText.text);
        Assert.Equal("Take me there", popup.buttonText.text);
        Assert.True(popup.rightButton.gameObject.activeSelf);
        Assert.False(popup.imageButton.gameObject.activeSelf);
    }
}
