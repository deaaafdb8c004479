/*
 * UI state for the asset download screen. It returns no scene name and loads the DownloadUi
 * interface. BeginState fires a first-play analytics event when applicable, checks bundles, and
 * starts asset library initialization. When that completes, three loads are counted while
 * promotions, audio and the animal list are set up. Once all three have reported, the spawned
 * DownloadControl is told loading has ended.
 */
using System.Collections.Generic;
using ParseModule;
using UserInterface.System;

namespace UserInterface
{
    public class DownloadState : UiState
    {
        private int _loadsStarted;
        private int _loadsEnded;

        private DownloadControl _downloadControl;

        public override string SceneToLoad
        {
            get
            {
                return null;
            }
        }

        protected override string UiToLoad
        {
            get
            {
                return "DownloadUi";
            }
        }

        public override void BeginState()
        {
            base.BeginState();
            _loadsEnded = 0;
            // Three completions are expected: the library callback itself, QuestBreakdown, and the
            // announcement step. Each is wired to FinishLoad.
            _loadsStarted = 3;

            if (FirstPlayAnalytics.IsFirstPlay())
                AnalyticsEventHandler.firstPlay.FireEvent("Asset Download Start");

            AssetDeprecation.CheckBundles();
            AssetLibrary.Initialize(() =>
            {
                // The library's own completion counts as the first of the three.
                FinishLoad();
                QuestBreakdown.Generate(FinishLoad);

                if (Reachability.IsServerReachable)
                    AnnouncementDownloader.Fetch(FinishLoad);
                else
                    FinishLoad();

                Promotion.Init();
                Audio.Initialize();
                PopulateAnimalList();
            });
            // Started right after initialization is requested, so the control's minimum display
            // timer runs while the library loads.
            BeginLoader();
        }

        private void PopulateAnimalList()
        {
            // Collects the unique ids of animal products whose IsConsumed is true and hands them
            // to PathMediator.
            List<int> consumedAnimals = new List<int>();
            var products = ProductList.AnimalProducts;
            for (int i = 0; i < products.Count; i++)
            {
                if (products[i].IsConsumed())
                    consumedAnimals.Add(products[i].UniqueId);
            }
            PathMediator.InitialiseAnimals(consumedAnimals);
        }

        private void FinishLoad()
        {
            _loadsEnded++;
            CheckLoaded();
        }

        private void CheckLoaded()
        {
            if (_loadsEnded >= _loadsStarted)
                EndLoader();
        }

        private void FindControl()
        {
            // Looked up from the spawned UI and cached. If no DownloadControl is found,
            // BeginLoader and EndLoader do nothing.
            if (_downloadControl == null)
                _downloadControl = SpawnedUi.GetComponent<DownloadControl>();
        }

        private void BeginLoader()
        {
            FindControl();

            if (_downloadControl == null)
                return;

            _downloadControl.BeginLoader();
        }

        private void EndLoader()
        {
            FindControl();

            if (_downloadControl == null)
                return;

            _downloadControl.EndLoader();
        }
    }
}
