// Part of the Unity engine stand-in: Camera (orthographic mapping from screen to world; nothing is drawn).
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize { get; set; } = 5f;

		public float fieldOfView { get; set; } = 60f;

		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);

		// Scenes are not written, so no camera carries the MainCamera tag: the first enabled camera in the scene.
		public static Camera main
		{
			get
			{
				foreach (Camera camera in Object.FindObjectsOfType<Camera>())
				{
					if (camera.enabled)
						return camera;
				}
				return null;
			}
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float pixelWidth = Screen.width * rect.width;
			float pixelHeight = Screen.height * rect.height;
			float halfHeight = orthographicSize;
			float halfWidth = pixelHeight > 0f ? halfHeight * pixelWidth / pixelHeight : 0f;
			float x = pixelWidth > 0f ? ((position.x - Screen.width * rect.x) / pixelWidth * 2f - 1f) * halfWidth : 0f;
			float y = pixelHeight > 0f ? ((position.y - Screen.height * rect.y) / pixelHeight * 2f - 1f) * halfHeight : 0f;
			return transform.position + transform.rotation * new Vector3(x, y, position.z);
		}

		// The inverse of ScreenToWorldPoint: z is the distance in front of the camera.
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float pixelWidth = Screen.width * rect.width;
			float pixelHeight = Screen.height * rect.height;
			float halfWidth = orthographicSize * pixelWidth / pixelHeight;
			return new Vector3((local.x / halfWidth + 1f) / 2f * pixelWidth + Screen.width * rect.x,
				(local.y / orthographicSize + 1f) / 2f * pixelHeight + Screen.height * rect.y, local.z);
		}
	}
}
