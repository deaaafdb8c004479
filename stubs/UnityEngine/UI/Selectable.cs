// Part of the Unity engine stand-in: UnityEngine.UI controls (Selectable, Button, Toggle, Slider). They hold their state and raise their events when invoked.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Selectable : UIBehaviour
	{
		Graphic m_TargetGraphic;

		protected Selectable()
		{
		}

		public bool interactable { get; set; } = true;

		// Unless set, the target is the graphic beside the control, as the editor assigns it.
		public Graphic targetGraphic
		{
			get { return m_TargetGraphic != null ? m_TargetGraphic : GetComponent<Graphic>(); }
			set { m_TargetGraphic = value; }
		}

		public Image image
		{
			get { return targetGraphic as Image; }
			set { targetGraphic = value; }
		}
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent
		{
		}

		protected Button()
		{
		}

		public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
	}

	public class Toggle : Selectable
	{
		public class ToggleEvent : UnityEvent<bool>
		{
		}

		bool m_IsOn;

		protected Toggle()
		{
		}

		public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();

		// A change of state raises onValueChanged.
		public bool isOn
		{
			get { return m_IsOn; }
			set
			{
				if (m_IsOn == value)
					return;
				m_IsOn = value;
				onValueChanged.Invoke(value);
			}
		}
	}

	public class Slider : Selectable
	{
		public class SliderEvent : UnityEvent<float>
		{
		}

		float m_Value;

		protected Slider()
		{
		}

		public SliderEvent onValueChanged { get; set; } = new SliderEvent();

		public float minValue { get; set; } = 0f;
		public float maxValue { get; set; } = 1f;

		// The value stays between minValue and maxValue; a change raises onValueChanged.
		public float value
		{
			get { return m_Value; }
			set
			{
				float clamped = Mathf.Clamp(value, minValue, maxValue);
				if (m_Value == clamped)
					return;
				m_Value = clamped;
				onValueChanged.Invoke(clamped);
			}
		}
	}
}
