// Part of the Unity engine stand-in: GameObject (components, activation, Find).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool template;
		internal bool keptOnLoad;
		bool activeSelfValue = true;
		Transform transformValue;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name, params Type[] components) : this(name, false)
		{
			foreach (Type type in components)
				AddComponent(type);
		}

		internal GameObject(string name, bool template, bool rectTransform = false)
		{
			this.name = name;
			this.template = template;
			Transform t = rectTransform ? new RectTransform() : new Transform();
			t.gameObject = this;
			transformValue = t;
			components.Add(t);
			if (!template)
				Engine.Register(this);
		}

		public Transform transform
		{
			get { return transformValue; }
		}

		public bool activeSelf
		{
			get { return activeSelfValue; }
		}

		public bool activeInHierarchy
		{
			get
			{
				if (!activeSelfValue)
					return false;
				Transform parent = transformValue.parent;
				return parent == null || parent.gameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value)
		{
			if (activeSelfValue == value)
				return;
			bool wasActive = activeInHierarchy;
			activeSelfValue = value;
			if (wasActive != activeInHierarchy)
				Engine.ActiveChanged(this, !wasActive);
		}

		// Components

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			if (componentType == typeof(RectTransform))
				return MakeRectTransform();
			foreach (RequireComponent require in componentType.GetCustomAttributes(typeof(RequireComponent), true))
			{
				if (GetComponent(require.m_Type0) == null)
					AddComponent(require.m_Type0);
			}
			// For an abstract or non-component type, Unity logs an error and returns null; here
			// CreateInstance or the cast throws instead.
			Component component = (Component)Activator.CreateInstance(componentType, true);
			component.gameObject = this;
			components.Add(component);
			if (!template)
				Engine.ComponentAdded(component);
			return component;
		}

		internal RectTransform MakeRectTransform()
		{
			RectTransform rect = transformValue as RectTransform;
			if (rect != null)
				return rect;
			rect = new RectTransform();
			rect.gameObject = this;
			rect.TakeOver(transformValue);
			components[components.IndexOf(transformValue)] = rect;
			transformValue.destroyed = true;
			transformValue = rect;
			return rect;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
			{
				if (!c.destroyed && type.IsInstanceOfType(c))
					return c;
			}
			return null;
		}

		public T GetComponent<T>()
		{
			object found = GetComponent(typeof(T));
			return found == null ? default(T) : (T)found;
		}

		public T GetComponentInChildren<T>()
		{
			Component[] found = GetComponentsInChildren(typeof(T), false);
			return found.Length > 0 ? (T)(object)found[0] : default(T);
		}

		Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			List<Component> found = new List<Component>();
			CollectInChildren(this, type, includeInactive, found);
			return found.ToArray();
		}

		static void CollectInChildren(GameObject go, Type type, bool includeInactive, List<Component> found)
		{
			if (!includeInactive && !go.activeInHierarchy)
				return;
			foreach (Component c in go.components)
			{
				if (!c.destroyed && type.IsInstanceOfType(c))
					found.Add(c);
			}
			foreach (Transform child in go.transform.children)
				CollectInChildren(child.gameObject, type, includeInactive, found);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			Component[] found = GetComponentsInChildren(typeof(T), includeInactive);
			T[] result = new T[found.Length];
			for (int i = 0; i < found.Length; i++)
				result[i] = (T)(object)found[i];
			return result;
		}

		// Find

		// The first active object of that name.
		public static GameObject Find(string name)
		{
			// Unlike Unity's Find, a name containing '/' is not read as a path down the hierarchy;
			// only an exact match of the object's own name is found.
			foreach (GameObject go in Engine.SceneObjects())
			{
				if (go.name == name && go.activeInHierarchy)
					return go;
			}
			return null;
		}
	}
}
