using System;
using UnityEngine;

namespace UserInterface.System
{
	/// <summary>
	/// Watches the screen size and tells listeners when it changes, with the new orientation. It is
	/// created on first use and kept across scene loads.
	/// </summary>
	public class ResolutionDetector : MonoBehaviour
	{
		private static ResolutionDetector _instance;

		private static Action<IntVector2, bool> _resolutionChanged;

		/// <summary>
		/// Adding a listener creates the detector, so that it runs.
		/// </summary>
		public static event Action<IntVector2, bool> ResolutionChanged
		{
			add
			{
				_ = Instance;
				_resolutionChanged += value;
			}
			remove
			{
				_resolutionChanged -= value;
			}
		}

		public static ResolutionDetector Instance
		{
			get
			{
				if (_instance == null)
				{
					GameObject detector = new GameObject("ResolutionDetector");
					DontDestroyOnLoad(detector);
					_instance = detector.AddComponent<ResolutionDetector>();
				}

				return _instance;
			}
		}

		public IntVector2 CurrentResolution { get; private set; }

		public static bool IsPortrait()
		{
			return Screen.height > Screen.width;
		}

		private void Awake()
		{
			CurrentResolution = new IntVector2(Screen.width, Screen.height);
		}

		private void Update()
		{
			if (Screen.width == CurrentResolution.x && Screen.height == CurrentResolution.y)
			{
				return;
			}

			CurrentResolution = new IntVector2(Screen.width, Screen.height);

			if (_resolutionChanged != null)
			{
				_resolutionChanged(CurrentResolution, IsPortrait());
			}
		}
	}
}
