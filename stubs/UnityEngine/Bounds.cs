// Part of the Unity engine stand-in: Bounds, an axis-aligned box value (only its size is asked for).
namespace UnityEngine
{
	public struct Bounds
	{
		internal Bounds(Vector3 size)
		{
			this.size = size;
		}

		public Vector3 size { get; }
	}
}
