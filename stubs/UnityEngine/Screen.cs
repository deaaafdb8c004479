// Part of the Unity engine stand-in: Screen, a phone screen of fixed size.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width
		{
			get { return 1080; }
		}

		public static int height
		{
			get { return 1920; }
		}
	}
}
