// Part of the Unity engine stand-in: Input, holding the values that the host or a test sets.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		static readonly HashSet<int> buttons = new HashSet<int>();
		static readonly HashSet<int> buttonsDown = new HashSet<int>();
		static readonly HashSet<int> buttonsUp = new HashSet<int>();
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();

		public static Vector3 mousePosition { get; set; }

		// Presses or releases a mouse button; the Down/Up state holds until the end of the next frame.
		public static void SetMouseButton(int button, bool down)
		{
			if (down && buttons.Add(button))
				buttonsDown.Add(button);
			else if (!down && buttons.Remove(button))
				buttonsUp.Add(button);
		}

		public static void SetKey(KeyCode key, bool down)
		{
			if (down)
				keys.Add(key);
			else if (keys.Remove(key))
				keysUp.Add(key);
		}

		public static bool GetMouseButton(int button)
		{
			return buttons.Contains(button);
		}

		public static bool GetMouseButtonDown(int button)
		{
			return buttonsDown.Contains(button);
		}

		public static bool GetMouseButtonUp(int button)
		{
			return buttonsUp.Contains(button);
		}

		public static bool GetKeyUp(KeyCode key)
		{
			return keysUp.Contains(key);
		}

		internal static void EndFrame()
		{
			buttonsDown.Clear();
			buttonsUp.Clear();
			keysUp.Clear();
		}

		internal static void Reset()
		{
			EndFrame();
			buttons.Clear();
			keys.Clear();
			mousePosition = Vector3.zero;
		}
	}

	public enum KeyCode
	{
		Escape = 27
	}
}
