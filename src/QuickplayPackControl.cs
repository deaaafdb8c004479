using I2.Loc;
using UnityEngine;
using UserInterface;
using Ads;
using UnityEngine.UI;
using ParseModule;
using Purchasing;
using System;
using UserInterface.System;

/// <summary>
/// Handles navigation and display for a quickplay pack.
/// </summary>
public class QuickplayPackControl : UiControl
{
    [SerializeField]
    [Tooltip("Parent for spawned background.")]
    private Transform _levelContainer;
    [SerializeField]
    [Tooltip("Reference to UI that displays advert.")]
    private GameObject _advertPanel;
    [SerializeField]
    [Tooltip("Rect that controls advert position.")]
    private RectTransform _advertRect;
    [SerializeField]
    [Tooltip("Rect that handles content placement.")]
    private RectTransform _contentRect;
    [SerializeField]
    [Tooltip("Text that displays the title of the pack.")]
    private Text _titleText;
    [SerializeField]
    [Tooltip("Text that displays the current page.")]
    private Text _packAmountText;
    [SerializeField]
    [Tooltip("Arrow that lets the player go back a page.")]
    private GameObject _leftArrow;
    [SerializeField]
    [Tooltip("Arrow that lets the player go forward a page.")]
    private GameObject _rightArrow;
    [SerializeField]
    [Tooltip("Animator that holds the method to animate pages swapping.")]
    private Animator _pageAnimator;
    [SerializeField]
    [Tooltip("List of pages to cycle through.")]
    private QuickplayPackPage[] _pages;
    [SerializeField]
    [Tooltip("Points for pages to move through.")]
    private Transform[] _pagePoints;
    /// <summary>
    /// Trigger to use when changing pages forward.
    /// </summary>
    private string _FORWARD_TRIGGER = "Forward";
    /// <summary>
    /// Trigger to use when changing pages backwards.
    /// </summary>
    private string _BACKWARD_TRIGGER = "Backward";
    /// <summary>
    /// The pack being displayed.
    /// </summary>
    private int _packIndex;
    /// <summary>
    /// The current page index.
    /// </summary>
    private int _currentPage;
    /// <summary>
    /// Tracks the amount of pages displayed at a given time.
    /// </summary>
    private int _perPage;
    /// <summary>
    /// Amount of pages max.
    /// </summary>
    private int _maxPages;
    /// <summary>
    /// Determines whether transitioning between pages.
    /// </summary>
    private bool _isTransitioning;
    /// <summary>
    /// Tracks if subscribed to language event.
    /// </summary>
    private bool _titleTextSubscribed;
    /// <summary>
    /// Stores an action to call after the page transitions.
    /// </summary>
    private Action _postTransitionAction;
    /// <summary>
    /// Initializes a pack.
    /// </summary>
    /// <param name="packIndex">Pack index.</param>
    /// <param name="initialPageIndex">Starting page to open to.</param>
    public void Init(int packIndex, int initialPageIndex)
    {
        // Must come before FindMaxPages, which reads _packIndex for pack sizes and the coming-soon
        // check.
        _packIndex = packIndex;
        // Pages per screen come from the first page's icon count, so every page in _pages must
        // hold the same number of icons.
        _perPage = _pages[0].PageAmount;
        _maxPages = FindMaxPages(packIndex);
        // The swipe machine has to know this control before any transition, or TransitionEnded
        // would never be called and _isTransitioning would stay true.
        SubscribeAnimator();
        // Instant, so no animation runs and no trigger fires during setup.
        ChangePage(initialPageIndex, true);
        SpawnBackground();
        UpdateTitle();
        SubscribeTitle();
    }
    /// <summary>
    /// Finds the amount of pages to be displayed.
    /// </summary>
    /// <returns>The max pages.</returns>
    private int FindMaxPages(int packIndex)
    {
        // Counts pages, not levels: each unlocked subpack gives ceil(size / _perPage) pages, plus
        // one extra page for a purchase or coming-soon screen.
        int max = 0;
        int subPacks = QuickplayMediator.GetAvailableSubPacks(packIndex);
        bool purchasibleRequired = false;

        // Starts at 1 because subpack 0 is always counted. The first locked subpack cuts the list,
        // so no later subpack is counted even if it is unlocked.
        for (int i = 1; i < subPacks; ++i)
        {
            if (QuickplayMediator.PackUnlocked(packIndex, i))
            {
                continue;
            }
            subPacks = i;
            purchasibleRequired = true;
            break;
        }

        for (int i = 0; i < subPacks; ++i)
        {
            int subPackSize = QuickplayMediator.GetPackSize(_packIndex, i);
            // Example: with 9 icons per page, subpacks of 20 and 9 levels give 3 + 1 = 4 pages.
            max += Mathf.CeilToInt((float)subPackSize / _perPage);
        }

        // Only one trailing page is added: the purchase page when a locked subpack cut the list,
        // otherwise the coming-soon page if the pack has one.
        if (purchasibleRequired)
        {
            ++max;
        }
        else if (QuickplayMediator.IsPackComingSoon(_packIndex))
        {
            ++max;
        }

        return max;
    }
    /// <summary>
    /// Spawns the background for the pack.
    /// </summary>
    private void SpawnBackground()
    {
        GameObject background = QuickplayMediator.GetPackBackground(_packIndex);
        if (background == null)
        {
            return;
        }
        // Created with no parent, so it is not placed under _levelContainer.
        Instantiate(background);
    }
    /// <summary>
    /// Tells the animator this object will handle the state machine.
    /// </summary>
    private void SubscribeAnimator()
    {
        QuickplayPackSwipeMachine machine = _pageAnimator.GetBehaviour<QuickplayPackSwipeMachine>();

        if (machine == null)
        {
            return;
        }
        machine.SetControl(this);
    }
    /// <summary>
    /// Changes the pages displayed.
    /// </summary>
    /// <param name="newIndex"></param>
    private void ChangePage(int newIndex, bool instant = false)
    {
        // Prevent page changes while one is in progress.
        if (_isTransitioning)
        {
            return;
        }

        // If instant switch, set the shown page simply by moving it.
        if (instant)
        {
            // The instant path skips the same-page check, so Init can set page 0 even though
            // _currentPage already starts at 0.
            _currentPage = newIndex;
            _pages[0].SetPage(_packIndex, _currentPage);
            UpdatePackIndex();
            return;
        }

        // Prevent the same page from being swapped to.
        if (newIndex == _currentPage)
        {
            return;
        }

        bool isForward = newIndex > _currentPage;

        // Prepare the animator handler to fire a transition event.
        _pages[1].SetPage(_packIndex, newIndex);
        _pageAnimator.SetTrigger(isForward ? _FORWARD_TRIGGER : _BACKWARD_TRIGGER);
        _isTransitioning = true;
        
        // Prepare the event that will fire when the page transitions completely.
        _postTransitionAction = delegate ()
        {
            _isTransitioning = false;
            _currentPage = newIndex;
            _pages[0].SetPage(_packIndex, _currentPage);
            UpdatePackIndex();
            _postTransitionAction = null;
        };
    }
    /// <summary>
    /// Updates the title to match the current pack.
    /// </summary>
    private void UpdateTitle()
    {
        if (_titleText == null)
        {
            return;
        }

        string key = QuickplayMediator.GetPackName(_packIndex);
        string found = ScriptLocalization.Get(key);
        // Falls back to the raw key when no translation is found.
        _titleText.text = string.IsNullOrEmpty(found) ? key : found;
    }
    /// <summary>
    /// Required for event being fired.
    /// </summary>
    private void UpdateTitle(int languageid)
    {
        UpdateTitle();
    }
    /// <summary>
    /// How to update the title.
    /// </summary>
    private void SubscribeTitle()
    {
        UpdateTitle();
        LanguageGlobal.LanguageUpdatedEvent += UpdateTitle;
        _titleTextSubscribed = true;
        return;
    }
    /// <summary>
    /// Called when the pages are being destroyed.
    /// </summary>
    protected override void OnDestroy()
    {
        if (_titleTextSubscribed)
        {
            // Only removed if it was added, since Init may never have run.
            LanguageGlobal.LanguageUpdatedEvent -= UpdateTitle;
        }
        Ads.AdVendor.Banner.onBannerDisplayChanged -= ShowAdvert;
        ResolutionDetector.ResolutionChanged -= AdjustAdBar;
        base.OnDestroy();
    }
    /// <summary>
    /// Updates the pack index display.
    /// </summary>
    private void UpdatePackIndex()
    {
        _leftArrow.SetActive(_currentPage > 0);
        // With _maxPages of 0 or 1 both arrows are hidden.
        _rightArrow.SetActive(_currentPage < _maxPages - 1);
        int max = _maxPages;
        int current = _currentPage + 1;
        _packAmountText.text = string.Format("{0}/{1}", current, max);
    }
    /// <summary>
    /// Displays advert and moves advert bar.
    /// </summary>
    private void Start()
    {
        // Banner height divided by screen height gives the fraction of the screen the ad covers.
        // Example: 90 px on 1000 px gives 0.09.
        ShowAdvert(QuickplayMediator.ShouldShowAds(), AdVendor.Banner.BannerSize().height / Screen.height);
        AdVendor.Banner.onBannerDisplayChanged += ShowAdvert;
        SpecialOffer.CheckForSpawn();
        ResolutionDetector.ResolutionChanged += AdjustAdBar;
    }
    /// <summary>
    /// Moves the advert bar.
    /// </summary>
    private void AdjustAdBar(IntVector2 newRes, bool isPortrait)
    {
        ShowAdvert(QuickplayMediator.ShouldShowAds(), AdVendor.Banner.BannerSize().height / Screen.height);
    }
    /// <summary>
    /// Exits to the quickplay state.
    /// </summary>
    public void MenuBack()
    {
        StateMachine.LoadNewState(new QuickplayState());
    }
    /// <summary>
    /// Opens the settings popup.
    /// </summary>
    public void OpenSettings()
    {
        PopupMachine.Spawn(new MenuPopup(), true);
    }
    /// <summary>
    /// Moves from one pack to another.
    /// </summary>
    /// <param name="isForward">If set to <c>true</c> is forward.</param>
    public void NextPack(bool isForward)
    {
        // Pages one step in either direction, and stops at the first and last page.
        int newIndex = isForward ? _currentPage + 1 : _currentPage - 1;

        if (newIndex < 0 || newIndex >= _maxPages)
        {
            return;
        }

        ChangePage(newIndex);
    }
    /// <summary>
    /// Swipes the left.
    /// </summary>
    public void SwipeLeft()
    {
        NextPack(true);
    }

    /// <summary>
    /// Swipes the right.
    /// </summary>
    public void SwipeRight()
    {
        NextPack(false);
    }
    /// <summary>
    /// Shows the advertisement.
    /// </summary>
    /// <param name="isShown">If set to <c>true</c> is shown.</param>
    public void ShowAdvertisement(bool isShown)
    {
        _advertPanel.SetActive(isShown);
    }

    /// <summary>
    /// Shows the advert and moves bar location.
    /// </summary>
    /// <param name="show"></param>
    /// <param name="screenPercentage"></param>
    public void ShowAdvert(bool show, float screenPercentage)
    {
        _advertPanel.SetActive(show);
        // Clamped so a banner taller than the screen cannot push anchors outside the 0..1 range.
        screenPercentage = Mathf.Clamp01(screenPercentage);

        if (show)
        {
            // Push content up.
            _contentRect.anchorMin = new Vector2(0.0f, screenPercentage);
            _advertRect.anchorMax = new Vector2(1.0f, screenPercentage);
        }
        else
        {
            // Reset content placement.
            _contentRect.anchorMin = new Vector2(0.0f, 0.0f);
            _advertRect.anchorMax = new Vector2(1.0f, 0.0f);
        }
    }
    /// <summary>
    /// Removes the advert bar.
    /// </summary>
    public void HideAdvert()
    {
        ShowAdvert(false, 0.0f);
    }

    [ContextMenu("Show Sample Ad")]
    private void ShowSampleAd()
    {
        ShowAdvert(true, 0.09f);
    }

    [ContextMenu("Hide Sample Ad")]
    private void HideSampleAd()
    {
        ShowAdvert(false, 0.0f);
    }
    /// <summary>
    /// Fires to tell the pack handler a Unity animation has ended.
    /// </summary>
    public void TransitionEnded()
    {
        if (_postTransitionAction != null)
        {
            _postTransitionAction();
        }
    }
    /// <summary>
    /// Opens the adventure map.
    /// </summary>
    public void OpenAdventure()
    {
        // Any stored progress at or past the first level goes to the map. Otherwise the story
        // plays, then the first level starts.
        if (StorageMediator.Progress.CompareTo(new LevelData(0, 0, 0, string.Empty)) >= 0)
        {
            StateMachine.LoadNewState(new MapState(true));
        }
        else
        {
            StateMachine.LoadNewState(new StoryState(() => { StateMachine.LoadNewState(new GameState(new LevelData(0, 0, 0, string.Empty))); }));
        }
    }
}
