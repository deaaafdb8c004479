// Part of the Unity engine stand-in: UnityEngine.Object (names, null-equality of destroyed objects, Destroy, Instantiate, Find).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		string objectName = "";
		internal bool destroyed;

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		internal static bool Alive(Object o)
		{
			return (object)o != null && !o.destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = !Alive(a);
			bool bNull = !Alive(b);
			if (aNull || bNull)
				return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return Alive(o);
		}

		public override bool Equals(object other)
		{
			if (other != null && !(other is Object))
				return false;
			return this == (other as Object);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		// The object goes at the end of the frame.
		public static void Destroy(Object obj)
		{
			if (Alive(obj))
				Engine.ScheduleDestroy(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			Component c = target as Component;
			if (c != null)
				go = c.gameObject;
			// A child object or its component marks its hierarchy's root here, without a warning,
			// unlike Unity, which only acts on root objects and warns for any other.
			if (Alive(go))
				go.transform.root.gameObject.keptOnLoad = true;
		}

		// Instantiate

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Cloner.Instantiate(original, null, false, false, Vector3.zero, Quaternion.identity);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return (T)Cloner.Instantiate(original, null, false, true, position, rotation);
		}

		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
		{
			return (T)Cloner.Instantiate(original, parent, worldPositionStays, false, Vector3.zero, Quaternion.identity);
		}

		internal Object CloneAsset()
		{
			return (Object)MemberwiseClone();
		}

		// Find

		public static Object FindObjectOfType(Type type)
		{
			Object[] found = FindObjectsOfType(type);
			return found.Length > 0 ? found[0] : null;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)FindObjectOfType(typeof(T));
		}

		static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			// Only components are collected, so asking for GameObject finds nothing in this stub,
			// whereas Unity also returns active GameObjects.
			foreach (GameObject go in Engine.SceneObjects())
			{
				if (!go.activeInHierarchy)
					continue;
				foreach (Component c in go.components)
				{
					if (!c.destroyed && type.IsInstanceOfType(c))
						found.Add(c);
				}
			}
			return found.ToArray();
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			Object[] found = FindObjectsOfType(typeof(T));
			T[] result = new T[found.Length];
			for (int i = 0; i < found.Length; i++)
				result[i] = (T)found[i];
			return result;
		}
	}
}
