/*
 * Full-screen black overlay fade driven by Update. StartFade sets the direction, duration and
 * callback, and marks the fade active. Each frame, elapsed time divided by duration is passed
 * through the animation curve to set the alpha. A fade to black ends fully opaque and stays. A
 * fade from black destroys the overlay object. The callback runs once, after completion.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace UserInterface.System
{
	public class Fade : FadeBase
	{
		[SerializeField]
		private AnimationCurve _fadeInterpolation;

		private Image _fadeDisplay;

		private float _ticker;

		private bool _toBlack;

		private Action _callback;

		private float _time;

		private Image FadeDisplay
		{
			get
			{
				if (_fadeDisplay == null)
				{
					_fadeDisplay = GetComponent<Image>();
				}

				return _fadeDisplay;
			}
		}

		private void Start()
		{
			// Starts fully transparent, with the image disabled, until a fade is started.
			SetFadeOpacity(0.0f, false);
		}

		private void Update()
		{
			if (!IsActive)
			{
				return;
			}

			// A duration of 0 completes on the first active frame without dividing by zero.
			if (_ticker >= _time)
			{
				if (_toBlack)
				{
					// Here !_toBlack is false, so the curve is evaluated at exactly 1.
					SetFadeOpacity(1.0f, !_toBlack);
				}
				else
				{
					Destroy(gameObject);
				}

				IsActive = false;

				if (_callback != null)
				{
					_callback();
				}

				return;
			}

			_ticker += Time.deltaTime;

			// With a duration of 0.5 and a ticker of 0.25, the curve is evaluated at 0.5. A fade
			// from black inverts the value, so 0.1 becomes 0.9.
			SetFadeOpacity(_ticker / _time, !_toBlack);
		}

		private void SetFadeOpacity(float interpolation, bool isInverse)
		{
			if (isInverse)
			{
				interpolation = 1.0f - interpolation;
			}

			// The enable test uses the raw input, not the curve's output. Below 1% the image is
			// disabled, so it neither draws nor catches UI raycasts.
			FadeDisplay.enabled = interpolation >= 0.01f;

			FadeDisplay.color = new Color(0.0f, 0.0f, 0.0f, _fadeInterpolation.Evaluate(interpolation));
		}

		public override void StartFade(bool isFadeToBlack, Action callback, float time)
		{
			_toBlack = isFadeToBlack;
			_callback = callback;
			_time = time;
			_ticker = 0.0f;
			IsActive = true;
		}
	}
}
