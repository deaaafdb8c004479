// Part of the Unity engine stand-in: Collider and BoxCollider (no physics: only the box under the pointer is found, for OnMouseDown and OnMouseUp).
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;

		// The nearest active box along the main camera's view through the pointer (boxes are not rotated).
		internal static GameObject UnderPointer()
		{
			Camera camera = Camera.main;
			if (camera == null)
				return null;
			Vector3 origin = camera.ScreenToWorldPoint(Input.mousePosition);
			Vector3 direction = camera.transform.forward;
			GameObject nearest = null;
			float nearestDistance = float.MaxValue;
			foreach (Collider collider in Object.FindObjectsOfType<Collider>())
			{
				if (!collider.enabled)
					continue;
				BoxCollider box = collider as BoxCollider;
				Vector3 size = box != null ? box.size : Vector3.one;
				Vector3 scale = collider.transform.lossyScale;
				Vector3 half = new Vector3(size.x * scale.x, size.y * scale.y, size.z * scale.z) * 0.5f;
				Vector3 from = origin - collider.transform.position;
				float enter = float.MinValue, exit = float.MaxValue;
				for (int axis = 0; axis < 3 && enter <= exit; axis++)
				{
					float o = axis == 0 ? from.x : axis == 1 ? from.y : from.z;
					float d = axis == 0 ? direction.x : axis == 1 ? direction.y : direction.z;
					float h = axis == 0 ? half.x : axis == 1 ? half.y : half.z;
					if (Mathf.Abs(d) < 1e-6f)
					{
						if (Mathf.Abs(o) > h)
							exit = float.MinValue;
						continue;
					}
					float a = (-h - o) / d, b = (h - o) / d;
					enter = Mathf.Max(enter, Mathf.Min(a, b));
					exit = Mathf.Min(exit, Mathf.Max(a, b));
				}
				if (enter <= exit && exit >= 0f && enter < nearestDistance)
				{
					nearestDistance = enter;
					nearest = collider.gameObject;
				}
			}
			return nearest;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 size { get; set; } = new Vector3(1f, 1f, 1f);
	}
}
