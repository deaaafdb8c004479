/*
 * Keeps the object active only in the chosen screen orientation. It checks on Start and on every
 * ResolutionChanged event.
 */
using UnityEngine;

namespace UserInterface.System
{
	public class ScreenOrientationDisabler : MonoBehaviour
	{
		[SerializeField]
		private Orientation _enableWhenIn;

		private void Start()
		{
			UpdateOrientation(ResolutionDetector.Instance.CurrentResolution, ResolutionDetector.IsPortrait());

			// The subscription to this static event stays in place while the object is inactive,
			// which is what lets the handler turn it back on.
			ResolutionDetector.ResolutionChanged += UpdateOrientation;
		}

		private void OnDestroy()
		{
			ResolutionDetector.ResolutionChanged -= UpdateOrientation;
		}

		private void UpdateOrientation(IntVector2 newRes, bool isPortrait)
		{
			if (isPortrait)
			{
				gameObject.SetActive(_enableWhenIn == Orientation.Portrait);
			}
			else
			{
				gameObject.SetActive(_enableWhenIn == Orientation.Landscape);
			}
		}

		private enum Orientation
		{
			Portrait,
			Landscape
		}
	}
}
