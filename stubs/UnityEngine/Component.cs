// Part of the Unity engine stand-in: Component and Behaviour.
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		GameObject owner;

		public GameObject gameObject
		{
			get { return owner; }
			internal set { owner = value; }
		}

		public Transform transform
		{
			get { return owner != null ? owner.transform : null; }
		}

		public override string name
		{
			get { return owner != null ? owner.name : base.name; }
			set
			{
				if (owner != null)
					owner.name = value;
				else
					base.name = value;
			}
		}

		public Component GetComponent(Type type)
		{
			return owner.GetComponent(type);
		}

		public T GetComponent<T>()
		{
			return owner.GetComponent<T>();
		}

		public T GetComponentInChildren<T>()
		{
			return owner.GetComponentInChildren<T>();
		}

		public T[] GetComponentsInChildren<T>()
		{
			return owner.GetComponentsInChildren<T>();
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			return owner.GetComponentsInChildren<T>(includeInactive);
		}
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;

		// lifecycle state (used for MonoBehaviours)
		internal bool awoken;
		internal bool started;
		internal bool enabledCalled;

		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value)
					return;
				isEnabled = value;
				Engine.EnabledChanged(this);
			}
		}

		public bool isActiveAndEnabled
		{
			get { return isEnabled && gameObject != null && gameObject.activeInHierarchy; }
		}
	}
}
