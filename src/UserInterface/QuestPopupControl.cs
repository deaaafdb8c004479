/*
 * Quest popup with two roles chosen by _complete: a quest selector with per-level buttons, stars,
 * grid sizes and a play button, or a quest-complete summary. SetData is the entry point: it stores
 * the quest, shows average stars and score, and in selector mode fills the level buttons and
 * selects the first unfinished level through StartPuzzle. StartPuzzle, UpdateLives and
 * UpdateQuestButton share the selected level and the lives count, and a life-change subscription
 * keeps the play label current. The social panel shows friend high scores when logged in, or a
 * login follow-up action otherwise.
 */
using UnityEngine;
using UnityEngine.UI;
using SocialModule;
using System;
using UserInterface.System;

namespace UserInterface
{
    public class QuestPopupControl : AnimatedPopupControl
    {
        LevelData _questData;

        [SerializeField, Header("Quest Complete Toggle")]
        private bool _complete;

        [Header("Level Info Display"), SerializeField]
        Text _questIndexDisplay;
        [SerializeField] Text _scoreDisplay;

        [Header("Quest Button Display"), SerializeField]
        Button[] _questButtons;
        [SerializeField] StarControl[] _questStars;
        [SerializeField] Text[] _questGridSizes;
        [SerializeField] GameObject[] _selectedOverlays;
        [SerializeField] GameObject[] _clearedOverlays;
        [Header("Header Star Display"), SerializeField]
        private StarDisplaySpawn _stars;
        [SerializeField] private QuestCompleteStars _starDisp;

        [Header("Play Quest Button"), SerializeField]
        private Text _playText;
        [SerializeField] private Button _playButton;

        [Header("Social Panel"), SerializeField]
        private MiniScorePanel _scorePanel;

        private int _selectedLevel;

        private StarDisplay _starDisplay;

        public void UpdateLives()
        {
            // Do not update the lives if we are top 
            // As there is no play button to update
            if (_complete)
                return;
            bool canPlay = LifeTracker.Instance.Life > 0;

            _playText.text = canPlay ?
                I2.Loc.ScriptLocalization.Get("QUEST_Play") :
                I2.Loc.ScriptLocalization.Get("QUEST_Lives");
        }

        public void UpdateQuestButton()
        {
            // Do not update the lives if we are top 
            // As there is no play button to update
            if (_complete)
                return;

            // Playing is allowed when the quest is not a tutorial, the level is the first, or the
            // previous level has a positive score. For example, tutorial level 2 with level 1
            // unscored gives QUEST_DoPrev and a disabled button.
            bool prevTutClear = !MapConstants.IsQuestTutorial(_questData) ||
                                _questData.level == 0 ||
                                StorageMediator.GetScore(_questData.map, _questData.quest, _questData.level - 1).score > 0f;

            bool canPlay = LifeTracker.Instance.Life > 0;

            string locText = "QUEST_Play"; // Default!

            if (!prevTutClear)
                locText = "QUEST_DoPrev";
            // Having no lives overrides the text, but the button stays interactable so PlayLevel
            // can offer the life popup.
            if (!canPlay)
                locText = "QUEST_Lives";

            _playText.text = I2.Loc.ScriptLocalization.Get(locText);
            _playButton.interactable = prevTutClear;
        }

        public override void BeginPopup()
        {
            base.BeginPopup();
            // Completion side effects run here in order: sound, quest achievement check,
            // first-play analytics, then a save.
            if (_complete)
            {
                AudioPool.Instance.PlaySound(Audio.GetClip("questComplete"));
                AchievementTriggers.QuestCountCheck();
                if (FirstPlayAnalytics.IsFirstPlay())
                {
                    AnalyticsEventHandler.firstPlay.FireEvent("Finished Quest " + AchievementTriggers.GetCompletedQuests());
                }
                ParseModule.UserController.Save(null, true, false);
            }
            if (_stars != null)
            {
                // When a spawned star display exists, StartPuzzle and InitStars use it in
                // preference to _starDisp.
                _starDisplay = _stars.Spawn();
            }
        }

        public void StartPuzzle(int index)
        {
            // All overlays are cleared first so only the chosen level stays highlighted; index
            // must be within _selectedOverlays.
            for (int i = 0; i < _selectedOverlays.Length; i++)
            {
                _selectedOverlays[i].SetActive(false);
            }

            _selectedLevel = index;
            // The selected level is written into _questData so later reads and PlayLevel use it.
            _questData.level = _selectedLevel;
            _selectedOverlays[_selectedLevel].SetActive(true);

            if (!_complete)
            {
                _questIndexDisplay.text = string.Format(I2.Loc.ScriptLocalization.Get("QUEST_NumFormat"), _questData.Global + 1);
            }
            else if (_questIndexDisplay != null)
            {
                _questIndexDisplay.text = "Quest Complete";
            }

            ScoreHolder score = StorageMediator.GetScore(_questData.map, _questData.quest, index);

            // The stored score is rounded, so a score that rounds to 0, such as 0.4, shows empty
            // stars and Not Completed.
            int displayScore = Mathf.RoundToInt(score.score);

            if (displayScore > 0)
            {
                if (_starDisplay != null)
                {
                    _starDisplay.ShowStars(score.stars, false);
                }
                else if (_starDisp != null)
                {
                    _starDisp.ShowStars(score.stars, false);
                }

                if (_scoreDisplay != null)
                {
                    _scoreDisplay.text = string.Format("Score: {0}", displayScore);
                }
            }
            else
            {
                if (_starDisplay != null)
                {
                    _starDisplay.Empty();
                }
                else if (_starDisp != null)
                {
                    _starDisp.Empty();
                }

                if (_scoreDisplay != null)
                {
                    _scoreDisplay.text = string.Format("Not Completed");
                }
            }

            // Lives and button state are refreshed after the selection because the tutorial check
            // depends on the selected level.
            UpdateLives();
            UpdateQuestButton();

            PopulateSocial(_selectedLevel);
        }

        public void PlayLevel()
        {
            if (IsAnimating) return;

            // With no lives the life popup opens and the quest popup stays, so the level is not
            // started.
            if (LifeTracker.Instance.Life < 1)
            {
                PopupMachine.Spawn(new LifePopup(false), true);
                return;
            }
            Close();
            _questData.level = _selectedLevel;
            StateMachine.LoadNewState(new GameState(_questData));
        }

        public void SetQuestStars()
        {
            // _questStars and _clearedOverlays need at least as many entries as _questButtons.
            int levels = _questButtons.Length;

            // Each of the quest's levels is compared with the progress, as in GetInitialPuzzle.
            LevelData data = new LevelData(_questData.map, _questData.quest, 0, string.Empty);

            for (int i = 0; i < levels; i++)
            {
                // Levels after the saved progress show empty stars and no cleared overlay; reached
                // levels show their stars, and the overlay only when at least one star was earned.
                data.level = i;
                //First check if the level is beyond the progress!
                if (data.CompareTo(StorageMediator.Progress) > 0)
                {
                    _questStars[i].Empty();
                    _clearedOverlays[i].SetActive(false);
                }
                else
                {
                    int stars = StorageMediator.GetStars(new LevelData(_questData.map, _questData.quest, i, string.Empty));
                    _questStars[i].Display(stars);
                    _clearedOverlays[i].SetActive(stars > 0);
                }
            }
        }

        public void InitStars()
        {
            if (!_complete)
            {
                _questIndexDisplay.text = string.Format(I2.Loc.ScriptLocalization.Get("QUEST_NumFormat"), _questData.Global + 1);
            }
            else if (_questIndexDisplay != null)
            {
                _questIndexDisplay.text = "Quest Complete";
            }

            // These are averages across the quest; the score is floored for display, so 2874.6
            // shows as 2874.
            int stars = StorageMediator.GetStarsAvg(_questData.map, _questData.quest);
            float score = StorageMediator.GetScoresAvg(_questData.map, _questData.quest);

            if ( _starDisplay != null)
            {
                _starDisplay.ShowStars(stars, false);
            }
            else if (_starDisp != null)
            {
                _starDisp.ShowStars(stars, false);
            }

            if (_scoreDisplay != null)
            {
                if (!_complete)
                {
                    _scoreDisplay.text = string.Format("Average Quest Score: {0}", Mathf.FloorToInt(score));
                }
                else
                {
                    _scoreDisplay.text = string.Format("{0}", Mathf.FloorToInt(score));
                }
            }
        }

        private void PopulateSocial(int index)
        {

            if (_scorePanel == null)
                return;

            // The level is set to the requested index; -1 marks the whole-quest view for the
            // panel.
            LevelData data = _questData;
            data.level = index;

            DisplaySocial(data);
        }

        private void DisplaySocial(LevelData data)
        {
            if (_scorePanel == null)
            {
                return;
            }

            if (SocialNetwork.Service.IsLoggedIn)
            {
                // The second argument is true only for the whole-quest view, where the level is
                // negative.
                _scorePanel.Init(SocialConduit.FormatHighscores(data, SocialConduit.Friends), data.level < 0);
            }
            else
            {
                // When logged out, the panel gets a login follow-up: the summary view redraws
                // itself with the same data, while the selector reloads the map state and closes.
                // Both do nothing if the player is still logged out.
                Action action = _complete ? (Action)(() =>
                {
                    if (!SocialNetwork.Service.IsLoggedIn) return;

                    DisplaySocial(data);
                })
                                            :
                                            (() =>
                                            {
                                                if (!SocialNetwork.Service.IsLoggedIn) return;
                                                StateMachine.LoadNewState(new MapState(_questData, false));
                                                Close();
                                            });

                _scorePanel.Init(action);
            }
        }

        public void SetData(LevelData data)
        {
            _questData = data;
            // The quest must be stored before StartPuzzle runs, because StartPuzzle sets
            // _selectedLevel, which the panel call below reads.
            InitStars();

            if (!_complete)
            {
                SetQuestStars();
                SetGridSizes(data);
                UpdateLives();

                StartPuzzle(GetInitialPuzzle());
            }

            // In summary mode the panel shows the whole quest through level -1; in selector mode
            // this repeats the panel update StartPuzzle already made.
            PopulateSocial(_complete ? -1 : _selectedLevel);
        }

        /// <summary>
        /// Returns the first level that is beyond the saved progress or has no stars; with stars on
        /// levels 0 and 1 and none on 2 it returns 2. When every level has stars it returns 0.
        /// </summary>
        public int GetInitialPuzzle()
        {
            int levels = _questButtons.Length;

            LevelData data = new LevelData(_questData.map, _questData.quest, 0, string.Empty);

            for (int i = 0; i < levels; i++)
            {
                data.level = i;

                if (data.CompareTo(StorageMediator.Progress) > 0)
                {
                    return i;
                }

                int stars = StorageMediator.GetStars(new LevelData(_questData.map, _questData.quest, i, string.Empty));

                if (stars <= 0)
                {
                    return i;
                }
            }

            return 0;
        }

        private void SetGridSizes(LevelData data)
        {
            for (int i = 0; i < _questGridSizes.Length; i++)
            {
                data.level = i;
                int gridSize = MapConstants.GridSize(data);
                // A grid size of 5 displays as 5x5.
                _questGridSizes[i].text = string.Format("{0}x{0}", gridSize);
            }
        }

        private void Start()
        {
            // Subscribed here and removed in OnDestroy, so the play label follows life changes
            // while the popup exists.
            LifeTracker.LifeUpdatedEvent += LifeTrackerOnLifeUpdatedEvent;
        }


        protected override void OnDestroy()
        {
            base.OnDestroy();
            LifeTracker.LifeUpdatedEvent -= LifeTrackerOnLifeUpdatedEvent;
        }

        private void LifeTrackerOnLifeUpdatedEvent(int newLife, TimeSpan newTime)
        {
            UpdateLives();
        }
    }
}
