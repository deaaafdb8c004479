// Part of the Unity engine stand-in: Time, simulated at 30 frames a second.
namespace UnityEngine
{
	public static class Time
	{
		const float FrameLength = 1f / 30f;

		public static float timeScale { get; set; } = 1f;

		public static float deltaTime
		{
			get { return FrameLength * timeScale; }
		}

		internal static float unscaledDeltaTime
		{
			get { return FrameLength; }
		}

		public static float time { get; private set; }

		public static float realtimeSinceStartup { get; private set; }

		internal static int frameCount { get; private set; }

		internal static void BeginFrame()
		{
			frameCount++;
			time += deltaTime;
			realtimeSinceStartup += FrameLength;
		}

		internal static void Reset()
		{
			timeScale = 1f;
			time = 0f;
			realtimeSinceStartup = 0f;
			frameCount = 0;
		}
	}
}
