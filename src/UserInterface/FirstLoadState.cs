/*
 * First UI state after startup: it shows a loader while social, game-service, user and product
 * setup run in sequence through callbacks. Each finished step calls FinishLoad, and once the count
 * of finished steps reaches _loadsStarted the loader ends. The game-service callback leads to user
 * login, which leads to FinalizeLogin, which refreshes products, starts billing and quickplay, and
 * sets up ads.
 */
using Ads;
using AssetBundles;
using ParseModule;
using Purchasing;
using SocialModule;
using UnityEngine;
using UnityEngine.UI;
using UserInterface.System;

using Object = UnityEngine.Object;

using Debug = UnityEngine.Debug;

namespace UserInterface
{
    public class FirstLoadState : UiState
    {
        private int _loadsStarted;

        private int _loadsEnded;

        private FirstLoadControl _loadControl;

        public override string SceneToLoad
        {
            get
            {
                return null;
            }
        }

        protected override string UiToLoad
        {
            get { return "FirstLoadUi"; }
        }

        public override void BeginState()
        {
            base.BeginState();

            EscapeCatcher.Spawn();

            LanguageGlobal.AutoDetect();

            _loadsEnded = 0;
            // Five steps end with FinishLoad: the social init, the game-service branch, the user
            // login, and FinalizeLogin's entry and its product-refresh callback.
            _loadsStarted = 5;

            SocialConduit.Init((Result result) =>
            {
                Debug.Log(string.Format("Initialised Social Network: {0} - Error: {1} Payload: {2} Initialised: {3}", result.Succeeded, result.error, result.payload, FB.IsInitialized));
                SetAnalyticsDemographics();
                FinishLoad();
            });

            GameService.Service.Init(GameServiceCallback);

            // The loader starts after the init calls. The CheckLoaded below then ends it if all
            // five steps had already finished during those calls.
            BeginLoader();

            CheckLoaded();
        }

        private void SetAnalyticsDemographics()
        {
            // -1 is passed when the birthday is empty or can't be parsed.
            int agenow = -1;
            if (!string.IsNullOrEmpty(SocialNetwork.Service.Birthday))
            {
                // Age uses calendar years only, so it can be one year high before the birthday. A
                // date that can't be read, such as a year alone, leaves the age unknown.
                global::System.DateTime birthday;
                if (global::System.DateTime.TryParse(SocialNetwork.Service.Birthday, out birthday))
                    agenow = global::System.DateTime.Now.Year - birthday.Year;
            }

            LevelAnalytics.SetDemographicData(SocialNetwork.Service.Gender, agenow);
        }

        private void GameServiceCallback(Result initResult)
        {
			
			// After any login attempt, whether it succeeds or fails, the flag is set to 1, so
			// later launches skip the game-service login and take the else branch.
			bool cancelled = PlayerPrefs.GetInt("CancelledGameService") == 1;

            // Both branches count one finished step and then go on to the user login, so a failed
            // or skipped sign-in never stalls the loader.
            if (initResult.Succeeded && !cancelled)
            {
                GameService.Service.Login((Result loginResult, ISocialUser user) =>
                {
                    if (loginResult.Succeeded)
                    {
                        FinishLoad();
                    }
                    else
                    {
                        if (Log.Validate(Log.Type.Server, Log.Verbosity.Warning))
                        {
                            Debug.LogWarning("FirstLoadState : GameService.Login() - Login failed with " + loginResult.error);
                        }
                        FinishLoad();
                    }
					PlayerPrefs.SetInt("CancelledGameService", 1);
                    UserLogin();
                });
            }
            else
            {
                if (Log.Validate(Log.Type.Server, Log.Verbosity.Warning))
                {
					string reason = cancelled ? "Skipped gameservice sign in, user previsouly cancelled": "Init failed with " + initResult.error;
                    Debug.LogWarning("FirstLoadState : GameService.Init() - " + reason);
                }
                FinishLoad();
                UserLogin();
            }
        }

        private void UserLogin()
        {
            UserController.Login(() =>
                                {
					FinishLoad();
					// The game-service check continues the chain into FinalizeLogin.
					UserController.CheckGameService(FinalizeLogin);
				});
        }

        private void SetUpAds()
        {
			// Banner, interstitial and auto-interstitial setup happens only when quickplay says
			// ads should show; video ads and banner orientation are set up either way.
			if(QuickplayMediator.ShouldShowAds())
			{
				AdVendor.Banner.Init(false);
				AdVendor.Interstitial.Init();
				AdVendor.SetupAutoInterstitial(5, 5);
			}
			AdVendor.Video.Init();
			
			AdVendor.Banner.SetupOrientation(ResolutionDetector.IsPortrait());
			ResolutionDetector.ResolutionChanged += (newRes, isPortrait) =>
            {
                AdVendor.Banner.OnRotated(isPortrait);
            };
            // If AudioPool has no instance, the mute setters do nothing and both getters report
            // sound as on.
            AdVendor.Video.SetAudioDelegates(
                mute => {
                    if (!AudioPool.Instance) return;
                    AudioPool.Instance.MusicMuted = mute;
                },
                mute => {
                    if (!AudioPool.Instance) return;
                    AudioPool.Instance.EffectsMuted = mute;
                },
                () => {
                    if (!AudioPool.Instance) return true;
                    return !AudioPool.Instance.MusicMuted;
                }, 
                () => {
                    if (!AudioPool.Instance) return true;
                    return !AudioPool.Instance.EffectsMuted;
                }
            );
        }

        private void FinalizeLogin()
        {
            // Counts the login step at once; the product step counts only inside the refresh
            // callback.
            FinishLoad();
            ProductController.CheckProductRefresh(
                                            () => {
                    ProductList.SetProducts(ProductController.DurableProducts, ProductController.ConsumableProducts, ProductController.CompositeProducts, ProductController.AnimalProducts);
                    // Prices are assigned only when billing reports Ready, but the acorn store
                    // check runs for every state.
                    Biller.Init(ProductList.Definitions, (state, prices) => {
                        if (state == BillerState.Ready)
                        {
                            ProductList.AssignPrices(prices);
                        }
						ProductList.CheckForCorrectAcornStore();
                    });
                    QuickplayMediator.SetUp(ProductList.AllQuickPlayProducts);

                    SetUpAds();

                    FinishLoad();
                });
        }

        private void FinishLoad()
        {

            _loadsEnded++;

            CheckLoaded();

        }

        /// <summary>
        /// Uses &gt;= rather than ==, so the loader also ends if the count goes past the target.
        /// </summary>
        private void CheckLoaded()
        {
            if (_loadsEnded >= _loadsStarted)
            {
                EndLoader();
            }
        }

        /// <summary>
        /// The control is cached on the first lookup. When the UI has no FirstLoadControl,
        /// BeginLoader and EndLoader do nothing.
        /// </summary>
        private void FindControl()
        {
            if (_loadControl == null)
            {
                _loadControl = SpawnedUi.GetComponent<FirstLoadControl>();
            }
        }

        private void BeginLoader()
        {
            FindControl();
            if (_loadControl == null) return;
            _loadControl.BeginLoader();
        }

        private void EndLoader()
        {
            FindControl();
            if (_loadControl == null) return;
            _loadControl.EndLoader();
        }
    }
}
