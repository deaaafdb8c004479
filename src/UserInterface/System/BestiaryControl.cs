/*
 * Central controller of the bestiary menu. It holds the current mode (animal store or diary) along
 * with the selected main tab and book tab. On each change it calls UpdateDisplay, which has the
 * page flipper show the matching page and rebuilds the book tabs only when the mode or diary
 * category has changed. The tab groups call SelectTab and SelectBookTab back with the index the
 * player chose. BackToMenu returns to the level given by SetLevelData if there is one, or else to
 * the state set by SetFromState.
 */
using Purchasing;
using UnityEngine;

namespace UserInterface.System
{
    /// <summary>
    /// Main component for bestiary menu.
    /// </summary>
    public class BestiaryControl : UiControl
    {
        #region Types
        /// <summary>
        /// Uninitialized is the default value of _currentState, so the first change to Animals or
        /// Diary always refreshes the display.
        /// </summary>
        public enum State
        {
            Uninitialized,
            Animals,
            Diary
        }
        #endregion

        #region Variables
        // Inspector Variables
        [SerializeField]
        private BestiaryBookTabGroup _bookTabGroup;
        [SerializeField]
        private BestiaryPageFlipper _page;
        [SerializeField]
        private Sprite[] _terrainSprites;
        [SerializeField]
        private GameObject _watchAppButton;
        [SerializeField]
        private Animator _orientationAnimator;
        [SerializeField]
        private BestiaryAnimalSelect _animalSelect;
        [SerializeField]
        private GameObject _escapeActiveDependancy;

        // Normal Variables
        private BestiaryTabGroup _tabGroup;
        private BestiaryState.FromState _fromState;
        private bool _beginTutorial;
        /// <summary>
        /// -1 means no diary category's tabs are built. SpawnBookTabs resets it so that going back
        /// to the diary rebuilds them.
        /// </summary>
        private int _currentTabCategory = -1;
        private int _currentBookTab;
        private int _currentTab;
        private State _currentState;
        /// <summary>
        /// The mode the book tabs were last built for; SpawnBookTabs skips rebuilding while it
        /// matches the current mode.
        /// </summary>
        private State _currentTabState;
        private bool _isRotationListening;

        private LevelData _fromLevelData;
        private bool _useLevelData;

        public bool IsTutorial
        {
            get
            {
                return _beginTutorial;
            }
            set
            {
                _beginTutorial = value;
            }
        }

        public State CurrentState
        {
            get
            {
                return _currentState;
            }
            set
            {
                ChangeState(value);
            }
        }
        #endregion

        #region User Input
        public void BackToMenu()
        {
            // Back does nothing while the dependency object is active.
            if (_escapeActiveDependancy != null)
            {
                if (_escapeActiveDependancy.activeSelf)
                {
                    return;
                }
            }

            if (_useLevelData)
            {
                // Level data takes priority over the stored from-state. For freeplay levels a
                // banner ad is shown if none is showing and the quickplay mediator allows ads.
                StateMachine.LoadNewState(new GameState(_fromLevelData));
                if (_fromLevelData.isFreeplay)
                {
                    if (!Ads.AdVendor.Banner.IsBannerShowing() && QuickplayMediator.ShouldShowAds())
                    {
                        Ads.AdVendor.Banner.Show();
                    }
                }
                return;
            }

            switch (_fromState)
            {
                case BestiaryState.FromState.Landing:
                    StateMachine.LoadNewState(new SplashState());
                    break;
                case BestiaryState.FromState.Map:
                    StateMachine.LoadNewState(new MapState(false));
                    break;
                case BestiaryState.FromState.Quickplay:
                    StateMachine.LoadNewState(new QuickplayState());
                    break;
                default:
                    StateMachine.LoadNewState(new SplashState());
                    break;
            }
        }

        public void Init()
        {
            DetermineWatchVisibility();
            CurrentState = State.Animals;
            AddRotationListener();
        }

        public void Init(bool defaultToBestiary, int initialPathIndex, AnimalProduct initialAnimal, bool beginTutorial)
        {
            _beginTutorial = beginTutorial;
            DetermineWatchVisibility();

            if (defaultToBestiary)
            {
                CurrentState = State.Diary;
            }
            else if (initialAnimal != null)
            {
                CurrentState = State.Animals;
                // The mode change runs first so the terrain tabs exist before the path's tab is
                // selected. That selection then updates the animal page through SelectBookTab.
                _bookTabGroup.SelectIndex(initialAnimal.Path);
            }
            else if (initialPathIndex >= 0)
            {
                CurrentState = State.Animals;
                _bookTabGroup.SelectIndex(initialPathIndex);
            }
            else
            {
                // Only this branch and the parameterless Init start listening for orientation
                // changes.
                CurrentState = State.Animals;
                AddRotationListener();
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            RemoveRotationListener();
        }
        #endregion

        public void SetFromState(BestiaryState.FromState fromState)
        {
            _fromState = fromState;
        }

        private void SpawnBookTabs()
        {
            // Terrain tabs are rebuilt only when entering Animals mode from another mode.
            if (_currentState == _currentTabState)
            {
                return;
            }

            _bookTabGroup.SpawnTerrainTabs();
            _currentTabState = _currentState;
            _currentTabCategory = -1;
        }

        private void SpawnDiaryTabs()
        {
            // Diary tabs are rebuilt only when the diary category differs from the one they were
            // last built for.
            if (_currentTabCategory == _currentTab)
            {
                return;
            }

            _bookTabGroup.SpawnDiaryTabs(_currentTab);
            _currentTabState = _currentState;
            _currentTabCategory = _currentTab;
        }

        public void SelectBookTab(int index)
        {
            // Repeat selections are ignored, so the page does not flip again for the same tab.
            if (_currentBookTab == index)
            {
                return;
            }

            _currentBookTab = index;
            UpdateDisplay();
        }

        public void SelectTab(int index)
        {
            if (_currentTab == index)
            {
                return;
            }

            _currentTab = index;
            UpdateDisplay();
        }

        private void UpdateDisplay()
        {
            switch (CurrentState)
            {
                case State.Diary:
                    // In Diary mode _currentTab is the category and _currentBookTab the entry; in
                    // Animals mode _currentBookTab is the path index passed to the animal page.
                    _page.DisplayDiary(_currentTab, _currentBookTab);
                    SpawnDiaryTabs();
                    break;
                case State.Animals:
                    CheckIntroPref();
                    _page.DisplayAnimal(_currentBookTab);
                    SpawnBookTabs();
                    break;
            }
        }

        private void CheckIntroPref()
        {
            // The intro popup is shown only on the first store visit. If the tutorial flag is set,
            // the popup's Callback runs the animal tutorial. The flag is cleared here so
            // SetCategory does not show the tutorial as well.
            if (PlayerPrefs.HasKey("pprefHasLoadedDiaryBefore"))
            {
                return;
            }
            PlayerPrefs.SetInt("pprefHasLoadedDiaryBefore", 1);

            global::System.Action callback = null;
            if (_beginTutorial)
            {
                callback = _animalSelect.ShowTutorial;
                _beginTutorial = false;
            }

            PopupMachine.Spawn(new AnimalStoreIntroPopup(callback), true);
        }

        public Sprite GetTerrainSprite(int index)
        {
            // Out-of-range indices return null instead of throwing.
            if (index >= _terrainSprites.Length || index < 0)
            {
                return null;
            }

            return _terrainSprites[index];
        }

        /// Changes the state and refreshes the display if the state is new
        public void ChangeState(State newState)
        {
            if (_currentState == newState)
            {
                return;
            }
            _currentState = newState;

            // Both tab indices go back to 0 on every mode change.
            _currentBookTab = 0;
            _currentTab = 0;
            UpdateDisplay();
        }

        public void SelectStoreTab()
        {
            ChangeState(State.Animals);
        }

        public void SelectDiaryTab()
        {
            ChangeState(State.Diary);
        }
        #region Watch App
        private void DetermineWatchVisibility()
        {
            // The watch app button is always hidden.
            _watchAppButton.SetActive(false);
        }

        public void OpenWatchApp()
        {
            AnalyticsEventHandler.buttonPress.FireEvent("Apple Watch Open");
            PopupMachine.Spawn(new WatchTutorialPopup(), false);
        }
        #endregion

        #region Orientation
        private void AddRotationListener()
        {
            if (_isRotationListening)
            {
                return;
            }
            // Applies the current orientation once straight away, then follows each resolution
            // change until OnDestroy unsubscribes; the flag prevents subscribing twice.
            OnRotationChange(ResolutionDetector.Instance.CurrentResolution, ResolutionDetector.IsPortrait());
            ResolutionDetector.ResolutionChanged += OnRotationChange;
            _isRotationListening = true;
        }

        private void RemoveRotationListener()
        {
            if (!_isRotationListening)
            {
                return;
            }
            ResolutionDetector.ResolutionChanged -= OnRotationChange;
            _isRotationListening = false;
        }

        private void OnRotationChange(IntVector2 newRes, bool isPortrait)
        {
            _orientationAnimator.SetBool("Landscape", !isPortrait);
        }

        public void SetLevelData(LevelData fromLevelData)
        {
            // Makes BackToMenu load a game state for this level instead of going by the
            // from-state.
            _useLevelData = true;
            _fromLevelData = fromLevelData;
        }
        #endregion
    }
}
