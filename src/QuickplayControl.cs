/*
 * Builds the quickplay menu: one slide per available pack, one tile per deal, and a content area
 * that shares the screen height with an ad banner. Start hooks banner display changes, resolution
 * changes and the quickplay state's reset event. OnDestroy removes each of these, so any new
 * subscription needs a matching removal there.
 */
using UnityEngine;
using System.Collections.Generic;
using UserInterface;
using UserInterface.System;

public class QuickplayControl : UserInterface.System.UiControl
{
    [SerializeField]
    private Transform _slideContainer;
    [SerializeField]
    private GameObject _advertPanel;
    [SerializeField]
    private GameObject _specialsSection;
    [SerializeField]
    private Transform _specialsContainer;
    [SerializeField]
    private GameObject _adBlurb;
    [SerializeField]
    private RectTransform _contentRect;
    [SerializeField]
    private RectTransform _adRect;

    /// <summary>
    /// Set once in Start. It stays null when the current state is not a QuickplayState, and it is
    /// passed to every slide.
    /// </summary>
    private QuickplayState _mainState;

    private void Start()
    {
        _mainState = StateMachine.State as QuickplayState;
        CreatePacks();
        CreateDeals();
        // Passes the banner height divided by screen height as the fraction of the screen the ad
        // takes.
        ShowAdvert(QuickplayMediator.ShouldShowAds(), Ads.AdVendor.Banner.BannerSize().height/Screen.height);
        Ads.AdVendor.Banner.onBannerDisplayChanged += ShowAdvert;
        // Requests the banner only when it isn't already showing and ads are wanted.
        if (!Ads.AdVendor.Banner.IsBannerShowing() && QuickplayMediator.ShouldShowAds())
        {
            Ads.AdVendor.Banner.Show();
        }

        QuickplayState state = StateMachine.State as QuickplayState;
        // Subscribed before the state check, so it holds even outside a QuickplayState.
        ResolutionDetector.ResolutionChanged += AdjustAdBar;
        if (state == null)
        {
            return;
        }
        // Only a QuickplayState raises OnStatusReset. OnDestroy unsubscribes from this same state,
        // kept in _mainState, even once another state is current.
        state.OnStatusReset += ResetDeals;
    }

    /// <summary>
    /// Recomputes the ad fraction because it depends on the screen height.
    /// </summary>
    private void AdjustAdBar(IntVector2 newRes, bool isPortrait)
    {
        ShowAdvert(QuickplayMediator.ShouldShowAds(), Ads.AdVendor.Banner.BannerSize().height/Screen.height);
    }

    protected override void OnDestroy()
    {
        QuickplayState state = _mainState;
        if (state != null)
        {
            state.OnStatusReset -= ResetDeals;
        }
        Ads.AdVendor.Banner.onBannerDisplayChanged -= ShowAdvert;
        ResolutionDetector.ResolutionChanged -= AdjustAdBar;
        
        base.OnDestroy();
    }

    /// <summary>
    /// Destroy takes effect at the end of the frame, so childCount doesn't drop during the loop and
    /// each index stays valid. The new tiles are added after the old ones.
    /// </summary>
    private void ResetDeals()
    {
        for (int p = 0; p < _specialsContainer.childCount; p++)
        {
            Destroy(_specialsContainer.GetChild(p).gameObject);
        }
        CreateDeals();
    }

    private void CreatePacks()
    {
        List<int> packs = QuickplayMediator.GetAvailablePacks();
        for (int p = 0; p < packs.Count; p++)
        {
            QuickplaySlide.CreateSlide(packs[p], _slideContainer, _mainState);
        }
    }

    /// <summary>
    /// The section shows whenever deals exist, even if CreateDeal returns null for some of them.
    /// </summary>
    private void CreateDeals()
    {
        List<Purchasing.GroupedProduct> deals = QuickplayMediator.GetDeals();
        _specialsSection.SetActive(deals.Count > 0);
        for (int d = 0; d < deals.Count; d++)
        {
            QuickplayDeal.CreateDeal(deals[d], _specialsContainer);
        }
    }

    public void MenuBack()
    {
        StateMachine.LoadNewState(new SplashState());
    }

    /// <summary>
    /// Saved progress at or past the first level opens the map. Otherwise the story plays first,
    /// and its callback starts the first level.
    /// </summary>
    public void OpenAdventure()
    {
        if (StorageMediator.Progress.CompareTo(new LevelData(0, 0, 0, string.Empty)) >= 0)
        {
            StateMachine.LoadNewState(new MapState(true));
            return;
        }

        StateMachine.LoadNewState(
            new StoryState(() => StateMachine.LoadNewState(new GameState(new LevelData(0, 0, 0, string.Empty)))));
    }

    public void OpenStore()
    {
        UserInterface.Store.StorePopup.SpawnGoldStore(true);
    }

    public void OpenOptions()
    {
        PopupMachine.Spawn(new MenuPopup(), true);
    }

    /// <summary>
    /// Content's bottom anchor and the ad's top anchor meet at the clamped fraction. With 0.09 the
    /// ad takes the bottom 9% and content starts there. When hidden, both anchors drop to 0.
    /// </summary>
    public void ShowAdvert(bool show, float screenPercentage)
    {
        _advertPanel.SetActive(show);
        _adBlurb.SetActive(show);

        screenPercentage = Mathf.Clamp01(screenPercentage);

        if (show)
        {
            _contentRect.anchorMin = new Vector2(0f, screenPercentage);
            _adRect.anchorMax = new Vector2(1f, screenPercentage);
        }
        else
        {
            _contentRect.anchorMin = new Vector2(0f, 0f);
            _adRect.anchorMax = new Vector2(1f, 0f);
        }
    }

    public void HideAdvert()
    {
        ShowAdvert(false, 0f);
    }

    /// <summary>
    /// Editor menu entries for previewing the ad layout and resetting slides by hand.
    /// </summary>
    [ContextMenu("Show Sample Ad")]
    private void ShowSampleAd()
    {
        ShowAdvert(true, .09f);
    }

    [ContextMenu("Hide Sample Ad")]
    private void HideSampleAd()
    {
        ShowAdvert(false, 0f);
    }

    [ContextMenu("Reset Slide Statuses")]
    private void ResetSlideStatus()
    {
        if (_mainState == null)
        {
            return;
        }
        _mainState.ResetSlideStatus();
    }

    /// <summary>
    /// Static so that deals can pass it as their purchase callback. It does nothing outside a
    /// QuickplayState.
    /// </summary>
    public static void ResetStore()
    {
        QuickplayState state = StateMachine.State as QuickplayState;
        if (state == null)
        {
            return;
        }
        state.ResetSlideStatus();
    }
}
