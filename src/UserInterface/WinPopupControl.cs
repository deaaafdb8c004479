/*
 * Drives the level-win popup for both normal and quickplay levels, reading its values from the
 * owning WinPopup through Base. Preloadables prepares the popup hidden, BeginPopup reveals it,
 * fills its texts and sets the starting star total, and BeginPostAnimation runs the star count-up
 * or the flower celebration. For logged-in players it fetches friends' scores asynchronously,
 * which can retitle a challenge and record friends the player just overtook. The buttons then
 * close the popup and route through WinPopup or LevelEndNavigation, showing a BeatFriendPopup
 * first when anyone was overtaken.
 */
using Facebook.Unity;
using I2.Loc;
using ParseModule;
using SocialModule;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UserInterface.System;

namespace UserInterface
{
	public class WinPopupControl : AnimatedPopupControl
	{
        /// <summary>
        /// _group stays invisible and ignores input from Preloadables until BeginPopup, so a
        /// preloaded popup can exist without being seen or clicked.
        /// </summary>
        [SerializeField]
		private CanvasGroup _group;

        [Header("Stars")]
        [SerializeField]
		private StarDisplaySpawn _stars;
        [SerializeField]
		private Text _starTotal;
        [SerializeField]
        private Animator _starTotalAnimator;
        /// <summary>
        /// _animatedStars and _starParticles are indexed by star step minus one, with steps up to
        /// 3, so each needs at least three entries.
        /// </summary>
        [SerializeField]
        private GameObject[] _animatedStars;
        [SerializeField]
        private GameObject[] _starParticles;
        [SerializeField, Header("Score")]
        private Text _scoreText;
        [SerializeField]
        private Text _movesText;
        [SerializeField]
        private Text _timeText;
        [SerializeField]
        private Text _tilesText;
        [SerializeField]
        private Text _titleText;
        [SerializeField]
        private GameObject _retryButton;
        [Header("Tile Colors")]
        [SerializeField]
        private Color _redColor;
        [SerializeField]
        private Color _greenColor;
        [Header("Social")]
        [SerializeField]
        private MiniScorePanel _scorePanel;
        
        /// <summary>
        /// These two arrays are switched in opposite directions by ShowQuickplayUi.
        /// </summary>
        [SerializeField, Header("Quickplay")]
        private GameObject[] _disableWhenQuickplay;
        [SerializeField]
        private GameObject[] _enableWhenQuickplay;
        [SerializeField]
        private Animator _flowerAnimator;
        [SerializeField]
        private ParticleSystem _flowerParticle;
        [SerializeField]
        private Text _quickplayMovesText;
        [SerializeField]
        private Text _quickplayTitle;
        [SerializeField]
        private GameObject _replayQpButton;
        
        /// <summary>
        /// _starDisplay is set only when Preloadables runs for a normal level, and StarAnimation
        /// relies on it.
        /// </summary>
        private StarDisplay _starDisplay;
        /// <summary>
        /// _beatData is assigned only by CheckForOvertake, after a logged-in score fetch in which
        /// the player tops the board.
        /// </summary>
        private BeatFriendData _beatData;
        /// <summary>
        /// These hold the star totals before and after this win; their difference decides which of
        /// the three star steps animate in SetStarText.
        /// </summary>
        private int _starTotalPre;
        private int _starTotalPost;
        private int _starDifference;
        /// <summary>
        /// Set in BeginPopup from the level's isFreeplay flag. Most later methods branch on it, so
        /// BeginPopup has to run before them.
        /// </summary>
        private bool _isQuickplay;
        
        /// <summary>
        /// Seconds between successive star steps in StarAnimation.
        /// </summary>
        private const float _ANIM_TIME = .15f;

        /// <summary>
        /// The most stars that one win can add to the total.
        /// </summary>
        private const int _DIFF_MAX = 3;
        
        /// <summary>
        /// Prepares the popup before it is shown: spawns the star display for normal levels, calls
        /// RemoveOverlay(true), and hides the canvas group so nothing can be seen or clicked until
        /// BeginPopup.
        /// </summary>
        public void Preloadables(bool quickplay = false)
        {
            WinPopup popup = Base as WinPopup;
            
            if (!quickplay)
            {
                _starDisplay = _stars.Spawn();
            }
            
            RemoveOverlay(true);

            // Hide the CanvasGroup
            _group.alpha = 0f;
            _group.interactable = false;
            _group.blocksRaycasts = false;
        }

        public override void BeginPopup()
        {
            base.BeginPopup();
            
            // Reverses the hiding done in Preloadables, then removes the overlay with false.
            _group.alpha = 1f;
            _group.interactable = true;
            _group.blocksRaycasts = true;
            
            RemoveOverlay(false);

            WinPopup popup = Base as WinPopup;
            if (popup == null)
            {
                return;
            }
            
            // This has to be set before DisplayValues, which chooses the normal or quickplay
            // layout from it.
            _isQuickplay = popup.LevelData.isFreeplay;
            
            DisplayValues(popup);
            
            // The running star total is shown only for normal levels that have a star-total
            // animator assigned.
            if (_starTotalAnimator != null && !_isQuickplay)
            {
                _starTotalAnimator.SetBool("Show", true);

                // The difference is computed first because SetStarText reads it. The instant call
                // at step 0 then writes the starting total without animation, already including
                // any gain beyond three stars.
                CalculateStarDifference();

                // Set star count
                // Zero if we can go beyond 9
                SetStarText(0, true);
            }
            
            // Achievement checks use the same stored total that CalculateStarDifference reads as
            // the post-win count.
            AchievementTriggers.StarCountChecks(GameStateController.RetrieveUserTotalStarCount());

            AchievementTriggers.LevelCountCheck();


            GameState state = StateMachine.State as GameState;
            // Retry is offered only while the current GameState has not finished its quest; when
            // the state is not a GameState, the button is left as it is.
            if (state != null && _retryButton != null)
            {
                _retryButton.SetActive(!state.FinishedQuest);
            }

            if (_isQuickplay)
            {
                WinPopup popup2 = Base as WinPopup;
                
                if (popup2 == null)
                {
                    return;
                }

                int starsGotten = popup2.CompletionData.stars;
                // In quickplay, replay stays available only for results below two stars.
                if (starsGotten > 1)
                {
                    _replayQpButton.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Fills the result texts for the layout chosen by _isQuickplay. The move count comes from
        /// the live Puzzle instance when one exists and otherwise from the count stored in
        /// CompletionData.
        /// </summary>
        public void DisplayValues(WinPopup data)
        {
            if (!_isQuickplay)
            {
                ShowQuickplayUi(false);
                
                float score = data.CompletionData.score;
                _scoreText.text = score.ToString();
            
                if (Puzzle.Instance != null)
                {
                    _movesText.text = Puzzle.Instance.GetMovesUsed().ToString();
                }
                else
                {
                    _movesText.text = data.CompletionData.usedMoves.ToString();
                }
            
                // The n2 format gives two decimals with group separators, so 12.5 shows as 12.50.
                _timeText.text = data.CompletionData.timeTaken.ToString("n2");
                _tilesText.text = string.Format("{0}/{1}", data.CompletionData.tilesFilled, data.CompletionData.tilesRequired);
               	// The tile count is red while fewer tiles than required are filled, such as 7/9,
               	// and green once the requirement is met.
               	_tilesText.color = data.CompletionData.tilesFilled < data.CompletionData.tilesRequired ? _redColor : _greenColor;
                
                _starTotalPre = data.CompletionData.previousStarTotal;

                // Challenge levels always get the challenge title here, and
                // DetermineChallengeTitle may later replace it once friends' scores arrive. Other
                // levels get the result title below three stars and the win title at three.
                if (data.LevelData.IsChallenge)
                {
                    _titleText.text = ScriptLocalization.Get("CHALLENGE_Default");
                }
                else if (data.CompletionData.stars < 3)
                {
                    _titleText.text = ScriptLocalization.Get("WIN_TitleResult");
                }
                else
                {
                    _titleText.text = ScriptLocalization.Get("WIN_TitleYouWin");
                }
            
                // The social display runs last and may finish asynchronously after this method
                // returns.
                DisplaySocial(data);
            }
            else
            {
                ShowQuickplayUi(true);

                // Quickplay treats two stars as perfect. Below two gives the complete title and
                // orange moves text; two or more gives the perfect title and green text.
                _quickplayTitle.text = ScriptLocalization.Get(data.CompletionData.stars < 2 ? "QUEST_Complete" : "WIN_QpPerfect");
                
				_quickplayMovesText.color = data.CompletionData.stars < 2
                    ? new Color32(255, 144, 0, 255)
                    : new Color32(108, 232, 108, 255);
                
                int movesUsed = Puzzle.Instance != null ? Puzzle.Instance.GetMovesUsed() : data.CompletionData.usedMoves;
                
                _quickplayMovesText.text = movesUsed.ToString();

            }
        }

        private void ShowQuickplayUi(bool show)
        {
            for (int i = 0; i < _disableWhenQuickplay.Length; i++)
            {
                _disableWhenQuickplay[i].SetActive(!show);
            }
            
            for (int i = 0; i < _enableWhenQuickplay.Length; i++)
            {
                _enableWhenQuickplay[i].SetActive(show);
            }
        }

        /// <summary>
        /// Inspector context-menu entries for previewing the two layouts in the editor.
        /// </summary>
        [ContextMenu("Show Quickplay UI")]
        private void DebugShowQuickplay()
        {
            ShowQuickplayUi(true);
        }
        
        [ContextMenu("Hide Quickplay UI")]
        private void DebugHideQuickplay()
        {
            ShowQuickplayUi(false);
        }
        
		/// <summary>
		/// Runs after the opening animation. Normal levels count up stars through StarAnimation,
		/// while quickplay levels choose a sound and a flower animation from the star count.
		/// </summary>
		public override void BeginPostAnimation()
		{
			base.BeginPostAnimation();

			WinPopup popup = Base as WinPopup;
            if (popup == null)
			{
				return;
			}

			int starCount = popup.CompletionData.stars;

            if (!_isQuickplay)
            {
                StartCoroutine(StarAnimation(starCount));
            }
            else
            {
                // Zero stars plays no sound and no particles. One star plays the normal clip, and
                // two or more play the perfect clip plus the flower particles.
                if (starCount == 1)
                {
                    AudioPool.Instance.PlaySound(Audio.GetClip("normalComplete"));
                }
                else if (starCount > 1)
                {
                    AudioPool.Instance.PlaySound(Audio.GetClip("perfectComplete"));
                }
               
                _flowerAnimator.SetInteger("Amount", starCount);

                if (starCount > 1)
                {
                    _flowerParticle.Play();
                }
            }
        }

        /// <summary>
        /// Shows the earned stars on the star display after 0.2 s, then steps the total through
        /// steps 1, 2 and 3, _ANIM_TIME apart. The steps run for every win, and SetStarText decides
        /// which of them animate.
        /// </summary>
        private IEnumerator StarAnimation(int stars)
        {
            yield return new WaitForSeconds(.2f);
            
            _starDisplay.ShowStars(stars);

            SetStarText(1);
            
            yield return new WaitForSeconds(_ANIM_TIME);
            
            SetStarText(2);
            
            yield return new WaitForSeconds(_ANIM_TIME);
            
            SetStarText(3);
        }

        private void SetStarText(int plusTotal, bool instant = false)
        {
            // In quickplay, only this step's particle lights, and only when at least that many
            // stars were earned; the total text is left alone.
            if (_isQuickplay)
            {
                WinPopup popup = Base as WinPopup;
                if (popup == null)
                {
                    return;
                }

                if (popup.CompletionData.stars >= plusTotal)
                {
                    _starParticles[plusTotal - 1].SetActive(true);
                }
                
                return;
            }
            
            // Only the last _starDifference steps animate, each adding one, so after step 3 the
            // text equals the post-win total. With pre 10 and post 12, starToDisplay is 1: step 0
            // shows 10, step 1 does nothing, step 2 shows 11 and step 3 shows 12. A difference of
            // 5 gives starToDisplay -2, so step 0 already shows 12.
            int starToDisplay = _DIFF_MAX - _starDifference;
            int remainderTotal = Mathf.Max(plusTotal - starToDisplay, 0);

            // Instant mode writes the text at once; BeginPopup's step-0 call uses it to show the
            // starting total.
            if (instant)
            {
                _starTotal.text = (_starTotalPre + remainderTotal).ToString();
            }

            // Display if appropriate
            if (plusTotal > starToDisplay && plusTotal > 0)
            {
                // The new total appears after PumpAfterAnim's delay, while the star slot and
                // particle at index plusTotal - 1 appear at once.
                StartCoroutine(PumpAfterAnim((_starTotalPre + remainderTotal).ToString()));
                
                _animatedStars[plusTotal - 1].SetActive(true);
                _starParticles[plusTotal - 1].SetActive(true);
            }
        }

        /// <summary>
        /// Waits 0.9 s by default, then triggers Pump and writes the new total. Because the steps
        /// start 0.15 s apart, their text updates land in step order.
        /// </summary>
        private IEnumerator PumpAfterAnim(string nText, float wait = .9f)
        {
            yield return new WaitForSeconds(wait);

            _starTotalAnimator.SetTrigger("Pump");
            _starTotal.text = nText;
        }

        /// <summary>
        /// Compares the stored user total now with the previous total from CompletionData.
        /// _DIFF_MAX limits how many steps can show the difference, and any excess is folded into
        /// the step-0 text.
        /// </summary>
        private void CalculateStarDifference()
        {
            _starTotalPost = GameStateController.RetrieveUserTotalStarCount();
            _starDifference = _starTotalPost - _starTotalPre;
        }

        /// <summary>
        /// Displays a list of all social player's scores. Will make everything wait
        /// until the data is available.
        /// </summary>
        private void DisplaySocial(WinPopup data)
        {
            if (_scorePanel == null)
            {
                return;
            }
            
            // Logged-in players get friends' scores through an asynchronous callback. The panel is
            // checked again inside it because the popup may have been destroyed by the time the
            // scores arrive.
            if (SocialNetwork.Service.IsLoggedIn)
            {
                SocialConduit.RetrieveLevelScores(data.LevelData, delegate(List<ISocialPlayer> friends)
                {
                    if (_scorePanel == null)
                    {
                        return;
                    }
                
                    List<MiniScoreData> leaderboards = SocialConduit.FormatHighscores(data.LevelData, friends);

                    _scorePanel.Init(leaderboards);
                    
                    // Overtake checks run only when the first entry of the formatted board is the
                    // current user.
                    if (leaderboards[0].person.Id == SocialNetwork.Service.UserId)
                    {
                        CheckForOvertake(data, friends);
                    }

                    if (data.LevelData.IsChallenge)
                    {
                        DetermineChallengeTitle(data.LevelData, data.CompletionData.score, friends);
                    }
                });
            }
            else
            {
                // Just a default init
                _scorePanel.Init(delegate
                {
                    // If the player is logged in when the panel invokes this callback, the whole
                    // social display is rebuilt with scores.
                    if (!SocialNetwork.Service.IsLoggedIn)
                    {
                        return;
                    }
                    
                    DisplaySocial(data);
                });
            }
        }

        /// <summary>
        /// Finds the fetched friend whose user id matches the level's challenger; without one, the
        /// default challenge title stays. The player wins only by beating the challenger's score
        /// outright, so a tie shows the lose title.
        /// </summary>
        private void DetermineChallengeTitle(LevelData level, float score, List<ISocialPlayer> friends)
        {
            ISocialPlayer challenger = null;
            
            for (int i = 0; i < friends.Count; i++)
            {
                if (friends[i].User.Id == level.challenger)
                {
                    challenger = friends[i];
                    break;
                }
            }
            
            if (challenger == null)
            {
                return;
            }

            bool win = score > challenger.GetLevelScore(level);

            _titleText.text = ScriptLocalization.Get(win ? "CHALLENGE_Win" : "CHALLENGE_Lose");
        }
        
        /// <summary>
        /// Collects friends whose score for this level lies strictly between the player's previous
        /// and new scores, sorted highest first. For example, a previous score of 100, a new score
        /// of 250 and friends at 90, 150, 200 and 250 give [200, 150]. Nothing is stored unless the
        /// new score beats the previous one.
        /// </summary>
        private void CheckForOvertake(WinPopup data, List<ISocialPlayer> friends)
        {
            Debug.Log("Checking for Overtake");
            // Overtake
            //   If people passed you - show window, else - skip
            if (data.CompletionData.score > data.PreviousScore)
            {
                List<ISocialPlayer> overtakenFriends = new List<ISocialPlayer>();
                for (int i = 0; i < friends.Count; i++)
                {
                    float score = friends[i].GetLevelScore(data.LevelData);
                    if (score > data.PreviousScore)
                    {
                        if (score < data.CompletionData.score)
                        {
                            overtakenFriends.Add(friends[i]);
                        }    
                    }
                }

                overtakenFriends.Sort(delegate(ISocialPlayer f1, ISocialPlayer f2)
                {
                    return f2.GetLevelScore(data.LevelData).CompareTo(f1.GetLevelScore(data.LevelData));
                });
                
                _beatData = new BeatFriendData
                {
                    overtakenFriends = overtakenFriends,
                    player = SocialConduit.Player,
                    levelData = data.LevelData
                };
            }
        }

        /// <summary>
        /// Ignored while the popup animates. Quickplay reloads the same level directly, while
        /// normal levels go through WinPopup.RestartLevel, which also reports the retry to
        /// analytics.
        /// </summary>
        public void RestartLevel()
        {
            if (IsAnimating)
            {
                return;
            }

            Close();

            if (_isQuickplay)
            {
                WinPopup quickplayPopup = Base as WinPopup;
                if (quickplayPopup != null)
                {
                    StateMachine.LoadNewState(new GameState(quickplayPopup.LevelData));
                }
            }
            else
            {
                WinPopup popup = this.GetPopup<WinPopup>();
                if (popup == null)
                {
                    return;
                }
                
                popup.RestartLevel();
            }
        }

        /// <summary>
        /// Ignored while animating. Quickplay moves to the next level of the pack through
        /// QuickplayNext. Normal levels show the BeatFriendPopup if anyone was overtaken, otherwise
        /// continue through MapReturn, or load the map if no WinPopup is found.
        /// </summary>
        public void ExitGame()
        {
            if (IsAnimating)
            {
                return;
            }
            
            Close();

            if (_isQuickplay)
            {
                WinPopup qplayPopup = GetPopup<WinPopup>();
                
                LevelEndNavigation.QuickplayNext(qplayPopup.LevelData);
            }
            else
            {
                if (BeatFriend())
                {
                    SpawnBeatFriend();
                }
                else
                {
                    WinPopup popup = this.GetPopup<WinPopup>();
                    if (popup == null)
                    {
                        StateMachine.LoadNewState(new MapState(false));
                        return;
                    }
                
                    popup.MapReturn();
                }
            }
        }

        /// <summary>
        /// True when CheckForOvertake found at least one overtaken friend.
        /// </summary>
        private bool BeatFriend()
        {
            return _beatData.overtakenFriends != null && _beatData.overtakenFriends.Count > 0;
        }

        /// <summary>
        /// Unlocks the RaisingTheBar achievement and shows the overtaken friends.
        /// </summary>
        private void SpawnBeatFriend()
        {
            AchievementTriggers.UnlockRaisingTheBar();

            PopupMachine.Spawn(new BeatFriendPopup(_beatData));
        }

        /// <summary>
        /// Overtaken friends are still shown first. Otherwise quickplay leaves through
        /// QuickplayExit to the pack or quickplay screen. Normal levels use MapExit, which loads
        /// the map for this level unless the quest was just finished.
        /// </summary>
        public void CloseButton()
        {
            if (IsAnimating)
            {
                return;
            }
            
            Close();
            
            if (_isQuickplay)
            {
                WinPopup popup = GetPopup<WinPopup>();
                
                LevelEndNavigation.QuickplayExit(popup.LevelData);
            }
            else if (BeatFriend())
            {
                SpawnBeatFriend();
            }
            else
            {
                WinPopup popup = this.GetPopup<WinPopup>();
                if (popup == null)
                {
                    StateMachine.LoadNewState(new MapState(false));
                    return;
                }
                
                popup.MapExit();
            }
        }
        
        /// <summary>
        /// Escape behaves exactly like the close button.
        /// </summary>
        public override void Escape()
        {
            CloseButton();
        }
    }
}
