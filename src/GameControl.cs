/*
 * Drives the in-game HUD. It shows moves, the fill bar, hints, error banners, the advert strip and
 * the quickplay controls, and turns button presses into Puzzle, PopupMachine, StateMachine and
 * analytics calls. SetLevelData stores the level and chooses between the quickplay and regular
 * layouts, and most handlers read that stored level afterwards. Start reads the current GameState
 * to set the fill bar to normal or roadblock mode and subscribes to Puzzle.EmptyChanged and banner
 * changes; OnDestroy removes those subscriptions. Fill-error banners go through ShowFillError,
 * which hides food errors again after two seconds using a stored coroutine handle.
 */
#region using

using System.Collections;
using I2.Loc;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using UserInterface.Store;
using UserInterface.System;
using UserInterface.Win;

#endregion

public class GameControl : UiControl {

	#region Private Declarations
	
	/// <summary>
	/// Set only by SetLevelData. Back, Retry, HintBooster, UpdateGameText and the quickplay arrows
	/// read it, so SetLevelData must run before any of them.
	/// </summary>
	LevelData _levelData;
	
	/// <summary>
	/// Captured in Start from StateMachine.State; it is null when the current state is not a
	/// GameState.
	/// </summary>
	GameState _gameState;
	
	[SerializeField]
	[Header("Moves Display")] Text _movesText;
	[SerializeField]
	Text _roadblockTimeText;

	[SerializeField]
	[Header("Hint Indicator")] GameObject _hintIndicator;
	[SerializeField]
	Text _hintTextScore;

	[SerializeField]
	[Header("Grid Fill Bar")] GridFillBar _fillBar;
	[SerializeField]
	LerpBetween _fillError;
	[SerializeField]
	Animator _fillErrorRoadblock;
	[SerializeField]
	Text _errorText;

	[SerializeField]
	[Header("Continue Tap")] GameObject _tapToContinue;

	[Header("Animation")]
	[SerializeField]
	Animator _animator;
	[SerializeField]
	GameObject _hintButton;
	[SerializeField]
	Animator _hintAnimator;
	[SerializeField]
	Text _animalName;

	[SerializeField]
	[Header("Tutorials")] GameObject _hintTutorial;
	[SerializeField]
	LerpCanvasGroup _hintTutorialCanvas;

	[SerializeField]
	[Header("Misc")] Text _roadblockLifeDisplay;
	/// <summary>
	/// True from EnableHintTutorial until the next Hint press, which tells Hint to dismiss the
	/// tutorial overlay.
	/// </summary>
	bool _hintTutorialActive;

	[SerializeField]
	[Header("Advert Placement")] RectTransform _bottomContainerTransform;
	[SerializeField]
	RectTransform _advertPanelTransform;
	[SerializeField]
	GameObject _advertPanel;


    /// <summary>
    /// Objects shown only in quickplay. ShowQuickplayUi activates them for freeplay levels and does
    /// the reverse for _disableInQuickplay.
    /// </summary>
    [SerializeField] [Header("Quickplay")] private GameObject[] _disableInRegular;
    [SerializeField]
    private GameObject[] _disableInQuickplay;
    [SerializeField]
    Text _levelIndexDisplay;
    [SerializeField]
    private GameObject _leftArrow;
    [SerializeField]
    private GameObject _rightArrow;
    [SerializeField]
    Text _quickplayMoves;
    [SerializeField]
    Text _quickplayBestMoves;
    [SerializeField]
    QuickplayStarSwitchout[] _switchoutStars;
    [SerializeField]
    GameObject[] _quickplayFlowers;
    [SerializeField]
    Text _quickplayTitle;
    [SerializeField]
    LerpBetween _quickplayFillError;
    [SerializeField]
    Text _quickplayGridSize;

    /// <summary>
    /// Each normal store button has a grey counterpart in the next array, and
    /// SetAnimalStoreButtonGrey shows one set while hiding the other.
    /// </summary>
    [SerializeField] [Header("Animal Store")]
    CanvasGroup[] _animalStoreButtons;
    [SerializeField]
    CanvasGroup[] _animalStoreGreyButtons;

    /// <summary>
    /// Holds the last clamped banner fraction applied by ShowAdvert; it stays -1 until the first
    /// call.
    /// </summary>
    float _previousPercentage = -1;
    bool _isFoodError;
    /// <summary>
    /// Handle to the running HideFoodError coroutine, kept so that a newly shown error can stop a
    /// pending auto-hide.
    /// </summary>
    IEnumerator _foodHider;

    #endregion


    #region Unity

    /// <summary>
    /// A freeplay level exits quickplay directly. A regular level that is still being played asks
    /// for confirmation first, passing false for the flag that Retry sets to true, and any other
    /// regular level returns straight to the map.
    /// </summary>
    public void Back() {

        if(_levelData.isFreeplay) {
            LevelEndNavigation.QuickplayExit(_levelData);
        } else {
        if (Puzzle.Instance.PuzzleActive) {
            PopupMachine.Spawn(new QuitConfirmationPopup(_levelData, false), true);
        } else {
            LevelEndNavigation.MapReturn(_levelData, true);
            }
        }
    }

    /// <summary>
    /// Reloads the current scene by its index, which rebuilds everything in it.
    /// </summary>
    public void Reset() {
        Application.LoadLevel(Application.loadedLevel);
    }

    public void HideHintButton() {
        _hintButton.SetActive(false);
    }

    public void EnableHintTutorial() {
        _hintTutorial.SetActive(true);
        _hintTutorialCanvas.SetVisible(true);
        _hintTutorialActive = true;
    }

    /// <summary>
    /// Does nothing outside a GameState. Otherwise it wins with fixed completion values but keeps
    /// the user's real star total as previousStarTotal, so star bookkeeping starts from the true
    /// count.
    /// </summary>
    public void DebugWin() {
        var gameState = StateMachine.State as GameState;
        if (gameState == null) {
            return;
        }

        var data = new CompletionData {
                                              score = 999999,
                                              usedMoves = 1,
                                              stars = 1, 
                                              tilesRequired = 1,
                                              tilesFilled = 1,
                                              previousStarTotal = ParseModule.GameStateController.RetrieveUserTotalStarCount()
                                      };

        gameState.Win(data);
    }

    /// <summary>
    /// A regular level that is still being played needs confirmation. A freeplay level restarts
    /// immediately even mid-puzzle, and so does a finished regular level.
    /// </summary>
    public void Retry() {

        if(Puzzle.Instance.PuzzleActive == true && !_levelData.isFreeplay) {
            PopupMachine.Spawn(new QuitConfirmationPopup(_levelData, true), true);
            return;
        }

	    // One global puzzle number built from map, quest and level is shared by both analytics
	    // calls.
	    int puzzleIndex = MapConstants.GlobalPuzzleNumber(_levelData.map, _levelData.quest, _levelData.level);

	    AnalyticsEventHandler.levelReset.FireEvent(puzzleIndex);
	    LevelAnalytics.SaveRetryHit(puzzleIndex);

	    // A fresh GameState built from the same level data restarts the level.
	    StateMachine.LoadNewState(new GameState(_levelData));
    }

    /// <summary>
    /// Dismisses the tutorial overlay after the hint attempt, whether or not a hint was actually
    /// consumed.
    /// </summary>
    public void Hint() {
        HintBooster();
        if (_hintTutorialActive) {
            _hintTutorialCanvas.SetVisibleInstant(false);
            _hintTutorial.SetActive(false);
            _hintTutorialActive = false;
        }
    }

    public void UpdateRoadblockLifeDisplay() {
        UpdateRoadblockLifeDisplay(LifeTracker.Instance.Life);
    }

	/// <summary>
	/// Shows remaining lives as "amount/max", for example "3/5" when MaxLives is 5. The text is
	/// blank while lives are unlimited.
	/// </summary>
	void UpdateRoadblockLifeDisplay(int amount) {
        if (LifeTracker.Instance.UnlimitedLives() == true) {
            _roadblockLifeDisplay.text = string.Empty;
            return;
        }
        _roadblockLifeDisplay.text = string.Format("{0}/{1}", amount, LifeTracker.MaxLives );
    }

    public void StartGame() {
        Puzzle.Instance.StartPuzzle();
    }

    /// <summary>
    /// Greys out the animal store buttons once play starts, in regular levels only.
    /// </summary>
    public void StartGameTriggered() {
        if (_levelData.isFreeplay == true) {
            return;
        }
        SetAnimalStoreButtonGrey(true);
    }

    /// <summary>
    /// The two arrays are set as opposites: with isGrey true the normal buttons become invisible
    /// and ignore touches while the grey ones are visible and interactive. Null entries are
    /// skipped.
    /// </summary>
    void SetAnimalStoreButtonGrey(bool isGrey) {
        for (int i = 0; i < _animalStoreButtons.Length; i++) {
            if (_animalStoreButtons[i] == null) {
                continue;
            }
            _animalStoreButtons[i].alpha = isGrey ? 0 : 1;
            _animalStoreButtons[i].blocksRaycasts = !isGrey;
            _animalStoreButtons[i].interactable = !isGrey;
        }

        for (int i = 0; i < _animalStoreGreyButtons.Length; i++) {
            if (_animalStoreGreyButtons[i] == null) {
                continue;
            }
            _animalStoreGreyButtons[i].alpha = isGrey ? 1 : 0;
            _animalStoreGreyButtons[i].blocksRaycasts = isGrey;
            _animalStoreGreyButtons[i].interactable = isGrey;
        }
    }

    /// <summary>
    /// Stores the level and switches the UI set. Only freeplay levels then fill in the arrows,
    /// level index, star switch-outs, flower, title and grid size.
    /// </summary>
    public void SetLevelData(LevelData newData, bool isTutorial = false) {
        _levelData = newData;
        bool isFreeplay = _levelData.isFreeplay;
        ShowQuickplayUi(isFreeplay);
        if (isFreeplay == true) {
            DisplayQuickplayLevelIndex();

            SwitchoutQuickplayStars();

            DisplayQuickplayInfo();

        }
    }

    /// <summary>
    /// Hint use logic, checks inventory first to see if booster item can be used, if not spawn store
    /// </summary>

    public void HintBooster() {
        if (Puzzle.Instance.GameFinished) {
            return; //The game is finished, no need to progress further.
        }

        // Presses are ignored while grid input is halted.
        if (GridInput.Instance.inputStopped) {
            return;
        }

		// Consumes a hint only when the user has at least one and the puzzle allows hints. With no
		// hints left but the puzzle eligible, the hint store opens instead; when the puzzle is not
		// eligible, nothing happens.
		if (ParseModule.UserController.LocalUser.GameState.Hints > 0 && Puzzle.Instance.hintEligable) {
            Boosters.ConsumeBooster(new BoosterHints());

	        int index = MapConstants.GlobalPuzzleNumber(_levelData.map, _levelData.quest, _levelData.level);
	        LevelAnalytics.SaveHintHit(index);
	        AnalyticsEventHandler.levelHint.FireEvent(index);

		    // The achievement is unlocked half a second later through UnlockAchievement.
		    StartCoroutine(UnlockAchievement());
		} else if (Puzzle.Instance.hintEligable) {
            StorePopup.SpawnHintStore(true);
        }
    }

	IEnumerator UnlockAchievement() {
		yield return new WaitForSeconds(0.5f);
		AchievementTriggers.UnlockTheProphecy();
	}
    
    #endregion

    #region Public Methods

    public void SetBoosterActive(bool booster, string text) {
        _hintIndicator.SetActive(booster);
        _hintTextScore.text = text;
    }

    /// <summary>
    /// Regular levels only update the moves text. Freeplay levels that are not yet finished also
    /// colour the used and best counts against RequiredPoints: orange above it, green when equal,
    /// white below.
    /// </summary>
    public void UpdateGameText(string moves) {
        _movesText.text = moves;

        if (!_levelData.isFreeplay || Puzzle.Instance.GameFinished) {
            return;
        }

        int movesUsed = Puzzle.Instance.GetMovesUsed();
        int bestMoves = Puzzle.Instance.GetBestMoves();
        int expectedMoves = Puzzle.Instance.RequiredPoints;
        if (movesUsed > expectedMoves) {
            _quickplayMoves.color = new Color32(255, 144, 0, 255);
        } else if (movesUsed == expectedMoves) {
            _quickplayMoves.color = new Color32(108, 232, 108, 255);
        } else {
            _quickplayMoves.color = Color.white;
        }

        // Shows the current count as best when there is no stored best (0), or when
        // CompletedPoints equals RequiredPoints and the current count is no worse. Example:
        // required 10, stored best 12, every point completed in 11 moves, so best shows 11 in
        // orange.
        if (bestMoves == 0 || (expectedMoves == Puzzle.Instance.CompletedPoints && movesUsed <= bestMoves)) {
            bestMoves = movesUsed;
        }

        if (bestMoves > expectedMoves) {
            _quickplayBestMoves.color = new Color32(255, 144, 0, 255);
        } else if (bestMoves == expectedMoves) {
            _quickplayBestMoves.color = new Color32(108, 232, 108, 255);
        } else {
            _quickplayBestMoves.color = Color.white;
        }

        _quickplayMoves.text = movesUsed.ToString();
        _quickplayBestMoves.text = bestMoves.ToString();
    }

    public void UpdateTimeText(string time) {
        _roadblockTimeText.text = time;
    }

    public void ShowLegend() {
        AnalyticsEventHandler.buttonPress.FireEvent("Legend Open");
        PopupMachine.Spawn(new LegendPopup(), false);
    }

    public void UpdatebarStars(float[] starPositions) {
        _fillBar.SetStarLocations(starPositions);
    }

    #endregion

    #region Level Data Functions

    /// <summary>
    /// Handler for Puzzle.EmptyChanged that moves the fill bar toward the puzzle's current empty
    /// amount.
    /// </summary>
    void UpdateBar() {
        _fillBar.SetTarget(Puzzle.Instance.GetEmptyAmount());
    }

    public void UpdateGoblinBar(float value) {//Different to usual, just updating it directly.
        _fillBar.SetTarget(value);
    }

    #endregion

    #region Unity Functions

    /// <summary>
    /// Resets the hint tutorial and chooses the bar mode. Normal levels subscribe to EmptyChanged
    /// and sync once at once; roadblocks fill the bar to 1, hide its stars and show lives. The
    /// advert strip appears only when ads are allowed and the level is freeplay, sized as banner
    /// height divided by screen height.
    /// </summary>
    void Start() {
        _hintTutorialCanvas.SetVisibleInstant(false);
        _hintTutorial.SetActive(false);
        _hintTutorialActive = false;
        _gameState = StateMachine.State as GameState;

        if (_gameState != null && _gameState.IsRoadblock() == false) {
            Puzzle.Instance.EmptyChanged += UpdateBar;
            UpdateBar();
            _fillBar.SetRoadblock(false);
        } else if (_gameState != null && _gameState.IsRoadblock() == true) {
            UpdateGoblinBar(1);
            _fillBar.DisableStars();
            _fillBar.SetRoadblock(true);
            UpdateRoadblockLifeDisplay();
        }

        _tapToContinue.SetActive(false);
        ShowFillError(false);

        ShowAdvert(QuickplayMediator.ShouldShowAds() && _gameState.LevelData.isFreeplay, (Ads.AdVendor.Banner.BannerSize().height / Screen.height));
        // Removed again in OnDestroy so the destroyed HUD gets no banner callbacks.
        Ads.AdVendor.Banner.onBannerDisplayChanged += ShowAdvert;
    }

    void SwitchoutQuickplayStars() {
        foreach (QuickplayStarSwitchout component in _switchoutStars) {
            component.Switchout();
        }
    }

    /// <summary>
    /// Recomputes the banner fraction for a resolution change. Unlike Start, it passes
    /// ShouldShowAds without the freeplay condition.
    /// </summary>
    void AdjustAdBar(IntVector2 newRes, bool isPortrait) {
        Debug.Log("Updating ad bar with a height of: " + (Ads.AdVendor.Banner.BannerSize().height / Screen.height) + "  " + Ads.AdVendor.Banner.IsBannerShowing());
        ShowAdvert(QuickplayMediator.ShouldShowAds(), (Ads.AdVendor.Banner.BannerSize().height / Screen.height));
    }

    /// <summary>
    /// Drops the banner subscription first. The Puzzle and resolution subscriptions are only
    /// removed when Puzzle.Instance still exists.
    /// </summary>
    protected override void OnDestroy() {
        Ads.AdVendor.Banner.onBannerDisplayChanged -= ShowAdvert;


        base.OnDestroy();
        if (Puzzle.Instance == null) {
            return;
        }

        Puzzle.Instance.EmptyChanged -= UpdateBar;
        ResolutionDetector.ResolutionChanged -= AdjustAdBar;
    }


    public void ShowTapToContinue(bool show) {
        _tapToContinue.SetActive(show);
    }

    #endregion

    #region Animation

    /// <summary>
    /// Drives the animator's "Hidden" flag and does nothing when no animator is assigned.
    /// </summary>
    public void HideUi(bool hide = true) {
        if (_animator == null) {
            return;
        }

        _animator.SetBool("Hidden", hide);
    }

    public void AnimalNameText(string animalName, bool on = true) {
        _animalName.text = animalName;
        _animalName.gameObject.SetActive(on);
    }

    /// <summary>
    /// Pulses the hint button's "Line" trigger only while the hint button is visible.
    /// </summary>
    public void LineCompleted() {
        if (!_hintButton.activeSelf) {
            return;
        }
        _hintAnimator.SetTrigger("Line");
    }

    /// <summary>
    /// Slides each active error banner in or out and flashes the roadblock one when it is active in
    /// the hierarchy. The text comes from overrideTag when one is given, otherwise from the food or
    /// not-enough-fill key.
    /// </summary>
    public void ShowFillError(bool show = true, bool foodError = false, string overrideTag = null) {
        if (_fillError.gameObject.activeSelf) {
            _fillError.Offset(show);
        }
        if (_quickplayFillError.gameObject.activeSelf) {
            _quickplayFillError.Offset(show);
        }
        if (_fillErrorRoadblock.gameObject.activeInHierarchy) {
            _fillErrorRoadblock.SetBool("Flash", show);
        }

        if (string.IsNullOrEmpty(overrideTag)) {//No Override, show standard
            _errorText.text = ScriptLocalization.Get(foodError ? "GAME_MissedFood" : "GAME_NotEnoughFill");
        } else {//Show text override as decided by the puzzle
            _errorText.text = ScriptLocalization.Get(overrideTag);
        }

        if (_isFoodError != foodError) {
            _isFoodError = show;
        }

        // Any newly shown error cancels a pending food auto-hide, so an older timer cannot hide
        // the new message.
        if (_foodHider != null && show == true) {
            StopCoroutine(_foodHider);
            _foodHider = null;
        }

        // A shown food error schedules its own hide two seconds later.
        if (foodError == true && show == true) {
            _foodHider = HideFoodError();
            StartCoroutine(_foodHider);
        }
    }

    /// <summary>
    /// Calls ShowFillError with show false, which neither cancels nor restarts a timer, so it hides
    /// the banners once.
    /// </summary>
    IEnumerator HideFoodError() {
        yield return new WaitForSeconds(2);
        ShowFillError(false, true);
    }

    /// <summary>
    /// Static entry point for grid elements. It routes through the current GameState and does
    /// nothing outside one.
    /// </summary>
    public static void ShowFoodError() {
        var gameState = StateMachine.State as GameState;
        if (gameState == null) {
            return;
        }
        gameState.ShowFoodError(true);
    }

    public void ShowRoadblockTutorial() {
        PopupMachine.Spawn(new TutorialRoadblockPopup());
    }

    /// <summary>
    /// After 0.6 seconds, slides only the regular error banner in with the path instruction text;
    /// the quickplay banner is left alone.
    /// </summary>
    public void ShowDrawNowText() {
        StartCoroutine(ShowDrawNowTextWait(0.6f));
    }

    IEnumerator ShowDrawNowTextWait(float waitTime) {
        yield return new WaitForSeconds(waitTime);
        _fillError.Offset(true);
        _errorText.text = ScriptLocalization.Get("GAME_PathInstruct");
    }

    /// <summary>
    /// The fraction is clamped to 0–1. Both the container's bottom anchor and the ad panel's top
    /// anchor sit at it, so the panel fills the bottom strip and the UI starts above it. Example:
    /// 0.09 puts both anchors at 9% and sets Grid.AdPixelPercentage to 9. Hiding resets everything
    /// to 0.
    /// </summary>
    public void ShowAdvert(bool show, float screenPercentage) {
        screenPercentage = Mathf.Clamp01(screenPercentage);
        _previousPercentage = screenPercentage;
        _advertPanel.SetActive(show);
        if (show) {
            _bottomContainerTransform.anchorMin = new Vector2(0, screenPercentage);
            _advertPanelTransform.anchorMax = new Vector2(1, screenPercentage);
            Grid.AdPixelPercentage = screenPercentage * 100;
        } else {
            _bottomContainerTransform.anchorMin = new Vector2(0, 0);
            _advertPanelTransform.anchorMax = new Vector2(1, 0);
            Grid.AdPixelPercentage = 0;
        }
    }

    public void HideAdvert() {
        ShowAdvert(false, 0);
    }

    /// <summary>
    /// Editor context menu entry that previews a banner 9% of the screen tall.
    /// </summary>
    [ContextMenu("Show Sample Ad")]
    void ShowSampleAd() {
        ShowAdvert(true, 0.09f);
    }


    [ContextMenu("Hide Sample Ad")]
    void HideSampleAd() {
        ShowAdvert(false, 0);
    }

    #endregion

    #region Quickplay

    void ShowQuickplayUi(bool show) {

        for (int i = 0; i < _disableInRegular.Length; i++) {
            _disableInRegular[i].SetActive(show);
        }

        for (int i = 0; i < _disableInQuickplay.Length; i++) {
            _disableInQuickplay[i].SetActive(!show);
        }
    }

    /// <summary>
    /// Loads the previous level of the same pack as a freeplay level, and stops at level 0.
    /// </summary>
    public void QuickplayLeftArrow() {
        int nextLevelIndex = _levelData.level - 1;
        if (nextLevelIndex < 0) {
            return;//level number under 0.. do not want.
        }
        LevelData nextLevel = new LevelData(_levelData.map, _levelData.quest, nextLevelIndex, true);
        StateMachine.LoadNewState(new GameState(nextLevel));
    }

    /// <summary>
    /// Loads the next level, and stops at the last index, which is pack size minus 1.
    /// </summary>
    public void QuickplayRightArrow() {
        int nextLevelIndex = _levelData.level + 1;
        if (nextLevelIndex >= QuickplayMediator.GetPackSize(_levelData.map, _levelData.quest)) {
            return;// level number over max count.. do not want
        }
        LevelData nextLevel = new LevelData(_levelData.map, _levelData.quest, nextLevelIndex, true);
        StateMachine.LoadNewState(new GameState(nextLevel));
    }

    void DisplayQuickplayInfo() {
        SetFlowerIcon(QuickplayMediator.GetLevelStars(_levelData.map, _levelData.quest, _levelData.level));
        _quickplayTitle.text = QuickplayMediator.GetPackName(_levelData.map);
        _quickplayGridSize.text = QuickplayMediator.GetLevelSize(_levelData.map, _levelData.quest, _levelData.level);
    }

    /// <summary>
    /// Arrow visibility uses the same bounds as the arrow handlers, and the index is shown 1-based.
    /// Example: level 0 in a pack of 20 hides the left arrow, shows the right one and displays
    /// "1/20".
    /// </summary>
    void DisplayQuickplayLevelIndex() {
        int startOfLevel = _levelData.level - 1;
        if (_leftArrow != null) {
            _leftArrow.SetActive(startOfLevel >= 0);
        }
        int endOfLevel = _levelData.level + 1;
        if (_rightArrow != null) {
            _rightArrow.SetActive(endOfLevel < QuickplayMediator.GetPackSize(_levelData.map, _levelData.quest));
        }
        if (_levelIndexDisplay == null) {
            return;
        }
        int correctedLevel = _levelData.level + 1;
        int maxLevel = QuickplayMediator.GetPackSize(_levelData.map, _levelData.quest);
        _levelIndexDisplay.text = string.Format("{0}/{1}", correctedLevel, maxLevel);
    }

    public void WipeBoard() {
        GridInput.Instance.ResetToStartPoints();
    }

    /// <summary>
    /// Clamps the star count into the array's range and activates only the flower at that index.
    /// Example: 5 stars with 4 flowers shows the flower at index 3.
    /// </summary>
    void SetFlowerIcon(int index) {
        index = Mathf.Clamp(index, 0, _quickplayFlowers.Length -1);
        for (int i = 0; i < _quickplayFlowers.Length; i++) {
            _quickplayFlowers[i].SetActive(index == i);
        }

    }

    /// <summary>
    /// Switches to the bestiary state and hands it the current level data.
    /// </summary>
    public void OpenAnimalStore() {
        StateMachine.LoadNewState(new BestiaryState(_levelData));
    }

    public void NoAnimalStore() {
        PopupMachine.Spawn(new GenericTextPopup(ScriptLocalization.Get("GAME_NoAStoreTitle"), ScriptLocalization.Get("GAME_NoAStoreTxt"), ScriptLocalization.Get("GAME_NoAStoreOk")));
    }
    

    #endregion
}
