// Part of the Unity engine stand-in: immediate-mode GUI (GUI, GUIStyle, GUIStyleState) and TextAnchor. Drawing does nothing.
namespace UnityEngine
{
	public enum TextAnchor
	{
		UpperLeft = 0
	}

	public class GUIStyleState
	{
		public Color textColor { get; set; } = Color.black;
	}

	public class GUIStyle
	{
		public TextAnchor alignment { get; set; }
		public int fontSize { get; set; }
		public GUIStyleState normal { get; } = new GUIStyleState();
	}

	public static class GUI
	{
		public static void Label(Rect position, string text, GUIStyle style)
		{
		}
	}
}
