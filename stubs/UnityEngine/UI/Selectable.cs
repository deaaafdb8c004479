// Part of the Unity engine stand-in: UnityEngine.UI controls (Selectable, Button, Toggle, Slider). They hold their state; the host calls a button's method itself, so no events are wired.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Selectable : UIBehaviour
	{
		protected Selectable()
		{
		}

		public bool interactable { get; set; } = true;

		// The graphic beside the control, as the editor assigns it.
		public Image image
		{
			get { return GetComponent<Graphic>() as Image; }
		}
	}

	public class Button : Selectable
	{
		protected Button()
		{
		}
	}

	public class Toggle : Selectable
	{
		protected Toggle()
		{
		}

		public bool isOn { get; set; }
	}

	public class Slider : Selectable
	{
		float current;

		protected Slider()
		{
		}

		// Between 0 and 1, the default range.
		public float value
		{
			get { return current; }
			set { current = Mathf.Clamp01(value); }
		}
	}
}
