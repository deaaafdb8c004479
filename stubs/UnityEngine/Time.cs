// Part of the Unity engine stand-in: Time, simulated at 30 frames a second.
namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime
		{
			get { return 1f / 30f; }
		}

		public static float time { get; private set; }

		public static float realtimeSinceStartup { get; private set; }

		internal static int frameCount { get; private set; }

		internal static void BeginFrame()
		{
			frameCount++;
			time += deltaTime;
			realtimeSinceStartup += deltaTime;
		}

		internal static void Reset()
		{
			time = 0f;
			realtimeSinceStartup = 0f;
			frameCount = 0;
		}
	}
}
