/*
 * Shows asset download progress. Once the open animation finishes it starts AssetLibrary.Download,
 * and each frame it copies AssetDownloader's overall progress, segment progress, segment count and
 * description into the UI. When the download finishes it marks the DownloadPopup completed and
 * closes. After closing it resets the overall bar and AssetDownloader.overallProgress to zero.
 */
using UnityEngine;
using ParseModule;
using UnityEngine.UI;

public class DownloadPopupControl : AnimatedPopupControl 
{
	[SerializeField]
	private Text _downloadText;

	[SerializeField]
	private RectTransform _overallDownloadBar;

	[SerializeField]
	private RectTransform _segmentDownloadBar;

	[SerializeField]
	private Text _segmentProgress;

	#region Overrides

	public override void BeginPostAnimation()
	{
		AssetLibrary.Download(FinishedDownloading);
		base.BeginPostAnimation();
	}

	private void Update()
	{
		SetOverallDownloadBarFill(AssetDownloader.overallProgress);
		SetSegmentDownloadBarFill(AssetDownloader.segmentProgress);
		SetSegmentCounter();

		_downloadText.text = AssetDownloader.description;
	}

	private void FinishedDownloading()
	{
		DownloadPopup popup = GetPopup<DownloadPopup>();

		// Without a popup the control is not closed.
		if(popup == null)
			return;

		popup.Completed();

		Close();
	}

	#endregion

	// Called by Update
	#region Helpers

	private void SetOverallDownloadBarFill(float newValue)
	{
		if(_overallDownloadBar == null)
			return;
		
		// Clamping keeps an out-of-range progress value from stretching the bar past its parent.
		newValue = Mathf.Clamp01(newValue);

		// The fill is the anchorMax x, so 0.4 puts the bar's right anchor at 40% of its parent's
		// width.
		_overallDownloadBar.anchorMax = new Vector2(newValue, 1);
	}

	private void SetSegmentDownloadBarFill(float newValue)
	{
		// Not everything has a download bar
		if(_segmentDownloadBar == null)
			return;
		
		newValue = Mathf.Clamp01(newValue);

		// Set the downlaod bar size
		_segmentDownloadBar.anchorMax = new Vector2(newValue, 1);
	}

	private void SetSegmentCounter()
	{
		// For example, "3 / 10" after three of ten segments.
		_segmentProgress.text = AssetDownloader.completedSegments + " / " + AssetDownloader.TotalSegments;
	}

	#endregion

	#region Animation

	public override void ClosePostAnimation()
	{
		// Nullify Visuals
		SetOverallDownloadBarFill(0);

		// Nullify data
		AssetDownloader.overallProgress = 0;

		// Everything else is normal
		base.ClosePostAnimation();
	}

	#endregion
}
