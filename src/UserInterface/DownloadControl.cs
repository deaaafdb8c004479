/*
 * Drives the asset download screen. Every frame it shows or hides the download panel according to
 * AssetDownloader's isDownloading flag. While downloading, it updates the overall and segment bars
 * and a completed/total segment counter. Separately, BeginLoader starts a timer and EndLoader
 * marks loading as done. Once more than 1.5 seconds have passed and loading is done, Update loads
 * a SplashState through the state machine.
 */
using UnityEngine;
using UnityEngine.UI;
using UserInterface.System;

namespace UserInterface
{
    public class DownloadControl : UiControl
    {
        private const float _MAX_TICKER = 1.5f;

        private float _ticker;
        private bool _ticking;
        private bool _loaded;

        [SerializeField]
        private RectTransform _overallDownloadBar;

        [SerializeField]
        private RectTransform _segmentDownloadBar;

        [SerializeField]
        private Text _segmentProgress;

        [SerializeField]
        private GameObject _downloadContainer;

        public void BeginLoader()
        {
            _ticker = 0f;
            _ticking = true;
        }

        public void EndLoader()
        {
            _loaded = true;
        }

        private void Update()
        {
            UpdateDownload();

            if (!_ticking)
                return;

            // The screen stays at least _MAX_TICKER seconds even if EndLoader arrives early. If
            // loading finishes later, the ticker stops advancing and each frame waits here until
            // _loaded is set.
            if (_ticker > _MAX_TICKER)
            {
                if (!_loaded)
                    return;

                // Clearing _ticking first stops later frames from loading a second SplashState.
                _ticking = false;
                StateMachine.LoadNewState(new SplashState());
            }
            else
                _ticker += Time.deltaTime;
        }

        private bool IsDownloading { get { return ParseModule.AssetDownloader.isDownloading; } }

        private float OverallDownloadProgress { get { return ParseModule.AssetDownloader.overallProgress; } }
        private float SegmentDownloadProgress { get { return ParseModule.AssetDownloader.segmentProgress; } }
        private int TotalSegments { get { return ParseModule.AssetDownloader.TotalSegments; } }
        private int CompleteSegments { get { return ParseModule.AssetDownloader.completedSegments; } }

        private void SetOverallDownloadBarFill(float newValue)
        {
            if (_overallDownloadBar == null)
                return;

            newValue = Mathf.Clamp01(newValue);
            // Out-of-range values are clamped. With progress 0.4, the right anchor moves to 0.4 of
            // the parent's width.
            _overallDownloadBar.anchorMax = new Vector2(newValue, 1f);
        }

        private void SetSegmentDownloadBarFill(float newValue)
        {
            if (_segmentDownloadBar == null)
                return;

            newValue = Mathf.Clamp01(newValue);
            _segmentDownloadBar.anchorMax = new Vector2(newValue, 1f);
        }

        private void SetSegmentCounter()
        {
            // For example, 3 of 10 finished segments reads "3 / 10".
            _segmentProgress.text = CompleteSegments + " / " + TotalSegments;
        }

        private void UpdateDownload()
        {
            bool isDownloading = IsDownloading;

            // SetActive is called only on a change, not every frame.
            if (_downloadContainer.activeSelf != isDownloading)
                _downloadContainer.SetActive(isDownloading);

            if (!isDownloading)
                return;

            SetOverallDownloadBarFill(OverallDownloadProgress);
            SetSegmentDownloadBarFill(SegmentDownloadProgress);
            SetSegmentCounter();
        }
    }
}
