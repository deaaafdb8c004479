// Part of the Unity engine stand-in: Collider and BoxCollider (values only; there is no physics).
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class BoxCollider : Collider
	{
		public Vector3 size { get; set; } = new Vector3(1f, 1f, 1f);
	}
}
