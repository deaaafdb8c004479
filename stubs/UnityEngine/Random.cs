// Part of the Unity engine stand-in: Random.
namespace UnityEngine
{
	public static class Random
	{
		static System.Random generator = new System.Random();

		public static void InitState(int seed)
		{
			generator = new System.Random(seed);
		}

		// Returns a float in [min, max] and an int in [min, max), as in Unity.
		public static float Range(float min, float max)
		{
			return min + (float)generator.NextDouble() * (max - min);
		}

		public static int Range(int min, int max)
		{
			return max > min ? generator.Next(min, max) : min;
		}

		public static Vector2 insideUnitCircle
		{
			get
			{
				while (true)
				{
					float x = Range(-1f, 1f);
					float y = Range(-1f, 1f);
					if (x * x + y * y <= 1f)
						return new Vector2(x, y);
				}
			}
		}

		public static Vector3 insideUnitSphere
		{
			get
			{
				while (true)
				{
					float x = Range(-1f, 1f);
					float y = Range(-1f, 1f);
					float z = Range(-1f, 1f);
					if (x * x + y * y + z * z <= 1f)
						return new Vector3(x, y, z);
				}
			}
		}
	}
}
