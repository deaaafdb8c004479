// Part of the Unity engine stand-in: Screen, with a size that the host or a test sets.
namespace UnityEngine
{
	public static class Screen
	{
		const int DefaultWidth = 1080;
		const int DefaultHeight = 1920;

		public static int width { get; set; } = DefaultWidth;

		public static int height { get; set; } = DefaultHeight;

		internal static void Reset()
		{
			width = DefaultWidth;
			height = DefaultHeight;
		}
	}
}
