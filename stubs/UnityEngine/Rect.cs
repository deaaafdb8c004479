// Part of the Unity engine stand-in: Rect, an axis-aligned rectangle value.
namespace UnityEngine
{
	public struct Rect
	{
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }

		public float x { get; }
		public float y { get; }
		public float width { get; }
		public float height { get; }
		public Vector2 size { get { return new Vector2(width, height); } }

		public override string ToString() { return string.Format("(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", x, y, width, height); }
	}
}
