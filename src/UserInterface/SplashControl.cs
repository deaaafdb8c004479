using Ads;
using Database;
using I2.Loc;
using ParseModule;
using Purchasing;
using SocialModule;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UserInterface;
using UserInterface.System;

namespace UserInterface
{
    /// <summary>
    /// Handles all button events for the splash UI.
    /// </summary>
    public class SplashControl : UiControl
    {
        /// <summary>
        /// Google Button so we know it's there and can deactivate it.
        /// </summary>
        [SerializeField]
        private Button googlePlayButton;
        /// <summary>
        /// Opens the menu popup.
        /// </summary>
        public void ShowMenu()
        {
            PopupMachine.Spawn(new MenuPopup(), false);
        }
        /// <summary>
        /// For the corner version of the play button. Starts the game state if player has progress or has not skipped the intro. Else opens the page intro scene.
        /// </summary>
        public void PlayNow()
        {
            // Same progress test as the pack screen: any saved progress goes to the map. Otherwise
            // the story plays, then level 0 starts.
            if (IsProgress())
            {
                StateMachine.LoadNewState(new MapState(true));
            }
            else
            {
                if (FirstPlayAnalytics.IsFirstPlay())
                {
                    AnalyticsEventHandler.firstPlay.FireEvent("Play Button Hit");
                }
                StateMachine.LoadNewState(new StoryState(() => { StateMachine.LoadNewState(new GameState(new LevelData(0, 0, 0, string.Empty))); }));
            }
        }
        /// <summary>
        /// Displays the Facebook popup.
        /// </summary>
        public void Connect()
        {
            PopupMachine.Spawn(new FacebookConnectPopup(null), false);
        }
        /// <summary>
        /// Checks if player has progress equal to or greater than the first level.
        /// </summary>
        /// <returns>True if player has progress.</returns>
        private bool IsProgress()
        {
            return StorageMediator.Progress.CompareTo(new LevelData(0, 0, 0, string.Empty)) >= 0;
        }
        /// <summary>
        /// Spawns a popup to disconnect a user.
        /// </summary>
        public void Disconnect()
        {
            PopupMachine.Spawn(new FacebookDisconnectConfirmPopup(
                delegate ()
                {
                    SocialConduit.Logout();
                    PopupMachine.Spawn(new FacebookDisconnectedPopup(), true);
                }), true);
        }
        /// <summary>
        /// Placeholder for toggling internet availability. For DEBUG use only.
        /// </summary>
        public void ToggleInternet()
        {
        }
        /// <summary>
        /// Pops up a popup that details how connecting to the internet works.
        /// </summary>
        public void ConnectHelp()
        {
            PopupMachine.Spawn(new ConnectHelpPopup("LND_Help"), false);
        }
        public void OpenBestiary()
        {
            StateMachine.LoadNewState(new BestiaryState(BestiaryState.FromState.Landing));
        }
        public void DebugUnlock()
        {
            DebugUnlocker(0);
        }
        /// <summary>
        /// Opens the options page.
        /// </summary>
        public void OpenOptions()
        {
            PopupMachine.Spawn(new MenuPopup(), false);
        }
        /// <summary>
        /// Connects the game player to google leaderboards.
        /// </summary>
        public void GooglePlayConnect()
        {
            if (SocialModule.GameService.Service.IsLoggedIn)
                {SocialModule.GameService.Service.ShowAchievements();}
            else
            {
                SocialModule.GameService.Service.Login((Result result, ISocialUser user) =>
                {
                    Debug.Log("Game Service Initialization result: " + result.Succeeded);
                    UserController.CheckGameService(() => { Debug.Log("Checked Game Service"); });
                });
            }
        }
        /// <summary>
        /// Called on creation of the splash screen. Refreshes progress, hides the banner ad, and shows the Google Play button.
        /// </summary>
        private void Start()
        {
            // Update the amount in case of achievements that click adventures total.
            DataValidate.Check();

            // When resuming from a game or from FB return, the add might be shown.
            // Hide it on this screen.
            if (AdVendor.Banner.IsBannerShowing())
            {
                AdVendor.Banner.Hide();
            }

            googlePlayButton.gameObject.SetActive(true);
        }
        /// <summary>
        /// Initializes the cache files for debugging.
        /// </summary>
        public static void DebugUnlocker(int index, bool questBefore = false)
        {
            // A negative index first clears progress, then the rest runs with that index, so no
            // world gets filled and no roadblock counts as completed.
            if (index < 0)
            {
                Reset();
            }
            GameStateController.GameState.RoadblocksCompleted = Math.Max(index, 0);
            GameStateController.GameState.RbFriendIDs = new List<string>();
            GameStateController.GameState.RbQuestsCompleted = 0;

            List<List<List<float>>> tScores = new List<List<List<float>>>();
            List<List<List<int>>> tStars = new List<List<List<int>>>();

            // Fills worlds 0 through index, inclusive, with every puzzle at score 1.0 and 3 stars.
            for (int i = 0; i < index + 1; ++i)
            {
                List<List<float>> tWorldScores = new List<List<float>>();
                List<List<int>> tWorldStars = new List<List<int>>();
                int questAmount = MapConstants.QuestAmount(i);

                // Leaves out the last quest of each world.
                if (questBefore) { questAmount--; }

                for (int j = 0; j < questAmount; ++j)
                {
                    List<float> tQuestScore = new List<float>();
                    List<int> tQuestStar = new List<int>();

                    for (int k = 0; k < MapConstants.PuzzleAmount(i, j); ++k)
                    {
                        tQuestScore.Add(1.0f);
                        tQuestStar.Add(3);
                    }

                    tWorldScores.Add(tQuestScore);
                    tWorldStars.Add(tQuestStar);
                }

                tScores.Add(tWorldScores);
                tStars.Add(tWorldStars);
            }

            GameStateController.GameState.Scores = tScores;
            GameStateController.GameState.Stars = tStars;
            // Attempts gets a copy of Stars, so that counting an attempt leaves the stars alone.
            GameStateController.GameState.Attempts = tStars.ConvertAll(world => world.ConvertAll(quest => new List<int>(quest)));

            // Reset does not save. Only DebugUnlocker calls Save.
            UserController.Save(null, false, false);
        }
        /// <summary>
        /// Resets the game progress. For DEBUG use only.
        /// </summary>
        public static void Reset()
        {
            GameStateController.GameState.RoadblocksCompleted = 0;
            GameStateController.GameState.RbFriendIDs = new List<string>();
            GameStateController.GameState.RbQuestsCompleted = 0;

            List<List<List<float>>> tScores = new List<List<List<float>>>();
            List<List<List<int>>> tStars = new List<List<List<int>>>();

            GameStateController.GameState.Scores = tScores;
            GameStateController.GameState.Stars = tStars;
        }

        public void OpenFreeplay()
        {
            StateMachine.LoadNewState(new QuickplayState());
        }
    }
}
