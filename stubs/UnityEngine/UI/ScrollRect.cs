// Part of the Unity engine stand-in: UnityEngine.UI.ScrollRect, holding its content and scroll position.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class ScrollRect : UIBehaviour
	{
		public enum MovementType
		{
			Unrestricted,
			Elastic,
			Clamped
		}

		protected ScrollRect()
		{
		}

		public RectTransform content { get; set; }
		public bool horizontal { get; set; } = true;
		public bool vertical { get; set; } = true;
		public MovementType movementType { get; set; } = MovementType.Elastic;

		// (0, 0) is the bottom left of the content, (1, 1) the top right.
		public Vector2 normalizedPosition { get; set; }
	}
}
