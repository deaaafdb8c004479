// Stands in for the ad vendor SDK (Ads.AdVendor): no advert is ever available, nothing shows, the banner has height 0.
using System;
using UnityEngine;

namespace Ads
{
	public static class AdVendor
	{
		public static void SetupAutoInterstitial(int firstAfter, int every)
		{
		}

		public static class Banner
		{
			/// <summary>
			/// Raised with whether the banner shows and the share of the screen it covers.
			/// </summary>
			public static event Action<bool, float> onBannerDisplayChanged;

			public static void Init(bool showOnLoad)
			{
			}

			public static void SetupOrientation(bool isPortrait)
			{
			}

			public static void OnRotated(bool isPortrait)
			{
			}

			/// <summary>
			/// No banner can be loaded, so the listeners hear that none shows.
			/// </summary>
			public static void Show()
			{
				if (onBannerDisplayChanged != null)
				{
					onBannerDisplayChanged(false, 0f);
				}
			}

			public static void Hide()
			{
			}

			public static bool IsBannerShowing()
			{
				return false;
			}

			public static Rect BannerSize()
			{
				return new Rect(0f, 0f, 0f, 0f);
			}
		}

		public static class Interstitial
		{
			public static void Init()
			{
			}
		}

		public static class Video
		{
			public static void Init()
			{
			}

			/// <summary>
			/// No video is available, so it ends unwatched at once.
			/// </summary>
			public static void Show(Action<bool> onFinished)
			{
				onFinished(false);
			}

			/// <summary>
			/// The hooks a playing video would mute and restore sound with; no video plays, so they
			/// are never called.
			/// </summary>
			public static void SetAudioDelegates(Action<bool> muteMusic, Action<bool> muteEffects, Func<bool> musicOn, Func<bool> effectsOn)
			{
			}
		}
	}
}
