using System;
using UnityEngine;

namespace UserInterface.System
{
	/// <summary>
	/// Holds the current state. A change ends the current state, loads the new state's scene when it
	/// names one, and then begins the new state.
	/// </summary>
	public static class StateMachine
	{
		private static IState _state;

		/// <summary>
		/// Setting ends the current state and begins the new one at once, in the current scene.
		/// </summary>
		public static IState State
		{
			get { return _state; }
			set
			{
				if (_state != null)
				{
					_state.EndState();
				}

				_state = value;

				if (_state != null)
				{
					Begin(_state);
				}
			}
		}

		/// <summary>
		/// Changes state without a fade.
		/// </summary>
		public static void NewState(IState newState)
		{
			ChangeState(newState, null);
		}

		/// <summary>
		/// Changes state behind the loading overlay.
		/// </summary>
		public static void LoadNewState(IState newState)
		{
			FadeManager.UseLoadPrefab();
			FadeToState(newState);
		}

		/// <summary>
		/// Changes state behind the black fade.
		/// </summary>
		public static void FadeNewState(IState newState)
		{
			FadeManager.UseFadePrefab();
			FadeToState(newState);
		}

		public static void Escape()
		{
			if (_state != null)
			{
				_state.Escape();
			}
		}

		/// <summary>
		/// Fades to black, changes state, and fades back once the new state has begun. Without a fade
		/// the state changes at once.
		/// </summary>
		private static void FadeToState(IState newState)
		{
			bool fading = FadeManager.StartFade(true, UiDepth.Foreground, () =>
			{
				ChangeState(newState, () => FadeManager.StartFade(false, UiDepth.Foreground));
			});

			if (!fading)
			{
				ChangeState(newState, null);
			}
		}

		private static void Begin(IState state)
		{
			Debug.Log("StateMachine - Begin " + state.GetType().Name);
			state.BeginState();
		}

		/// <summary>
		/// The new state is current while its scene loads, so the scene's objects find it; it begins
		/// once the scene has loaded.
		/// </summary>
		private static void ChangeState(IState newState, Action onBegun)
		{
			string scene = newState.SceneToLoad;

			if (string.IsNullOrEmpty(scene))
			{
				State = newState;

				if (onBegun != null)
				{
					onBegun();
				}

				return;
			}

			if (_state != null)
			{
				_state.EndState();
			}

			_state = newState;

			SceneLoader.ChangeScene(scene, () =>
			{
				Begin(newState);

				if (onBegun != null)
				{
					onBegun();
				}
			});
		}
	}
}
