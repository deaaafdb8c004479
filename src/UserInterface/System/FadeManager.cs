/*
 * Static registry that holds one fade overlay per UiDepth. StartFade gets the overlay for a depth,
 * spawning one from the current prefab if none exists, and starts it. The prefab defaults to
 * "FadeOverlay" and can be switched with UseFadePrefab or UseLoadPrefab. Overlays destroyed after
 * fading out read as null under Unity's equality and are replaced on the next request for that
 * depth.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UserInterface.System
{
	public static class FadeManager
	{
		private const float _DEFAULT_FADE_TIME = 0.5f;

		private static FadeBase _fadePrefab;

		/// <summary>
		/// Destroyed overlays remain here until their depth is requested again through GetFade.
		/// </summary>
		private static readonly Dictionary<UiDepth, FadeBase> _activeFades = new Dictionary<UiDepth, FadeBase>();

		private static FadeBase FadePrefab
		{
			get
			{
				if (_fadePrefab == null)
				{
					FindOverlay();
				}

				return _fadePrefab;
			}
		}

		private static void FindOverlay()
		{
			if (_fadePrefab == null)
			{
				_fadePrefab = Resources.Load<FadeBase>("FadeOverlay");
			}

			if (_fadePrefab == null)
			{
				Debug.LogError("Could not load fade overlay resource!");
			}
		}

		public static void UseFadePrefab()
		{
			_fadePrefab = Resources.Load<FadeBase>("FadeOverlay");
		}

		/// <summary>
		/// Switching prefabs affects only overlays spawned afterward. Existing entries keep their
		/// instances.
		/// </summary>
		public static void UseLoadPrefab()
		{
			_fadePrefab = Resources.Load<FadeBase>("LeafFade");
		}

		public static bool StartFade(bool isFadeToBlack, UiDepth depth = UiDepth.Foreground, Action callback = null, float time = _DEFAULT_FADE_TIME)
		{
			FadeBase fade = GetFade(depth, true);

			if (fade == null)
			{
				Debug.LogError("NO FADE SPAWNED");
				return false;
			}

			fade.StartFade(isFadeToBlack, callback, time);
			
			return true;
		}

		private static FadeBase GetFade(UiDepth depth, bool createIfNotExist = false)
		{
			if (_activeFades.ContainsKey(depth))
			{
				// Unity's overloaded == reports a destroyed object as null. The stale entry is
				// removed so a new overlay can be added under the same key.
				if (_activeFades[depth] == null)
				{
					_activeFades.Remove(depth);
				}
				else
				{
					return _activeFades[depth];
				}
			}

			if (!createIfNotExist)
			{
				return null;
			}

			FadeBase newFade = SpawnFade(depth);

			_activeFades.Add(depth, newFade);

			return newFade;
		}

		private static FadeBase SpawnFade(UiDepth depth)
		{
			FadeBase fade = MainCanvas.Add<FadeBase>(FadePrefab, depth, "FadeOverlay");

			if (fade == null)
			{
				// A failed spawn throws instead of returning null.
				throw new NullReferenceException("No fade component on fade resource! Make sure the FadeOverlay resource has a Fade component!");
			}

			return fade;
		}

		public static bool IsFadeActive
		{
			get
			{
				foreach (KeyValuePair<UiDepth, FadeBase> entry in _activeFades)
				{
					if (entry.Value.IsActive)
					{
						return true;
					}
				}

				return false;
			}
		}

		public static bool IsFaded
		{
			get
			{
				bool isFaded = false;

				foreach (KeyValuePair<UiDepth, FadeBase> fade in _activeFades)
				{
					// True whenever any stored overlay still exists, whether or not it is mid-fade
					// and whichever direction it went.
					if (fade.Value != null)
					{
						isFaded = true;
					}
				}

				return isFaded;
			}
		}
	}
}
