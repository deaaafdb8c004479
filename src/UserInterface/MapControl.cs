/*
 * Handles the map screen's buttons, each of which spawns a popup or loads another state. On Start
 * it shows either the one-time booster tutorial or an animal reminder popup, never both. The
 * social actions check the login state first and show a connect help popup when the player is
 * logged out. RunSplineDelay defers an action by one frame through a coroutine.
 */
using System;
using System.Collections;
using I2.Loc;
using UnityEngine;
using UnityEngine.SceneManagement;
using UserInterface.System;
using UnityEngine.UI;
using UserInterface.Store;
using SocialModule;

namespace UserInterface
{
    public class MapControl : UiControl
    {
        private const int _MAP_AMOUNT = 3;
        private const int _MAP_SIZE = 320;
		/// <summary>
		/// Only the presence of this PlayerPrefs key is checked; its stored value is ignored.
		/// </summary>
		private const string _PPREF_BOOSTER_TUT_SHOWN = "ppBoostTutShown";

		[SerializeField]
        private GameObject _boosterTutorial;

		public void BackToMenu()
		{
			PopupMachine.Spawn(new MenuPopup());
		}

		public void BuyMoreLives()
		{
            PopupMachine.Spawn(new LifePopup());
		}

		public void OpenStore()
		{
			StorePopup.SpawnGoldStore();
		}

		public void OpenBoosterStore()
		{
			// Opening the booster store also hides the booster tutorial object.
			_boosterTutorial.SetActive(false);

			StorePopup.SpawnBoosterStore();
		}

	    public void OpenMessages()
	    {
            PopupMachine.Spawn(new MessagesPopup());
	    }
	    
	    public void OpenInvites()
	    {
            // Logged-out players get a connect help popup whose message tag names the action they
            // tried.
            if (!SocialNetwork.Service.IsLoggedIn)
            {
                PopupMachine.Spawn(new ConnectHelpPopup("CONH_InviteFriends"));
            }
            else
            {
                PopupMachine.Spawn(new InviteFriendsPopup());
            }
	    }

        public void OpenSendLives()
        {
            if (!SocialNetwork.Service.IsLoggedIn)
            {
                PopupMachine.Spawn(new ConnectHelpPopup("CONH_SendLives"));
            }
            else
            {
                PopupMachine.Spawn(new SendLivesPopup());
            }

        }

		public void OpenOptions()
		{
			PopupMachine.Spawn(new MenuPopup(), true);
		}

        public void OpenBestiary()
        {
            AnalyticsEventHandler.buttonPress.FireEvent("Bestiary Open");
            
            StateMachine.LoadNewState(new BestiaryState(BestiaryState.FromState.Map));
        }

	    public void LoadTotemScene()
	    {
		    StateMachine.LoadNewState(new TotemState());
	    }

        public void OpenQuickplay()
        {
            StateMachine.LoadNewState(new QuickplayState());
        }

        public void OpenAnimalStore()
        {
            // Loads the same bestiary state, with the same analytics event, as OpenBestiary.
            AnalyticsEventHandler.buttonPress.FireEvent("Bestiary Open");

            StateMachine.LoadNewState(new BestiaryState(BestiaryState.FromState.Map));
        }

        /// <summary>
        /// Runs the action one frame later through RunSpline; a null action is skipped.
        /// </summary>
        public void RunSplineDelay(Action run)
        {
            StartCoroutine(RunSpline(run));
        }

        private IEnumerator RunSpline(Action run)
        {
            yield return null;
            
            if (run != null)
            {
                run();
            }
        }
        
        private void Start()
        {
            bool boosterShown = ShowBoosterTutorial();

            // The reminder is considered only when the booster tutorial was not shown, so at most
            // one of them appears on entering the map.
            if (!boosterShown && AnimalReminderPopupControl.ShouldSpawn())
            {
                PopupMachine.Spawn(new AnimalReminderPopup(BestiaryState.FromState.Map));
            }
        }

        private bool ShowBoosterTutorial()
        {
            // Players on map 0 (or below) before quest 3 never see the tutorial, and the tutorial
            // object keeps whatever active state it already had.
            if (StorageMediator.Progress.map < 1)
            {
                if (StorageMediator.Progress.quest < 3)
                {
                    return false;
                }
            }

            // Once the tutorial has been shown, this key keeps it hidden on every later visit.
            if (PlayerPrefs.HasKey(_PPREF_BOOSTER_TUT_SHOWN))
            {
                _boosterTutorial.SetActive(false);
                return false;
            }
            
            PlayerPrefs.SetInt(_PPREF_BOOSTER_TUT_SHOWN, 1);
            _boosterTutorial.SetActive(true);
            return true;
        }
    }
}
