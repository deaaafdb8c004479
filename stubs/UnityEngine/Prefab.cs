// Part of the Unity engine stand-in: Instantiate (cloning a hierarchy) and prefab templates with blank placeholders for unset serialized fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Cloner
	{
		const int PlaceholderDepth = 3;
		const int CopyDepth = 7;
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace, bool setPose, Vector3 position, Quaternion rotation)
		{
			if (!Object.Alive(original))
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject;
			Component sourceComponent = original as Component;
			if (sourceComponent != null)
				source = sourceComponent.gameObject;
			if (source == null)
			{
				Object copy = original.CloneAsset();
				copy.name = original.name + "(Clone)";
				return copy;
			}

			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			List<Component> sources = new List<Component>();
			GameObject clone = CloneTree(source, map, sources);
			foreach (Component c in sources)
				CopyFields(c, map[c], map);
			clone.name = source.name + "(Clone)";
			if (parent != null)
				clone.transform.SetParent(parent, false);
			if (setPose)
			{
				clone.transform.position = position;
				clone.transform.rotation = rotation;
			}
			else if (instantiateInWorldSpace && parent != null)
			{
				clone.transform.position = source.transform.position;
				clone.transform.rotation = source.transform.rotation;
			}
			Engine.AddToScene(clone);
			return sourceComponent != null ? map[sourceComponent] : clone;
		}

		static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map, List<Component> sources)
		{
			bool rect = source.transform is RectTransform;
			GameObject clone = new GameObject(source.name, true, rect);
			map[source] = clone;
			if (!source.activeSelf)
				clone.SetActive(false);
			clone.transform.CopyValuesFrom(source.transform);
			if (rect)
				((RectTransform)clone.transform).CopyRectFrom((RectTransform)source.transform);
			map[source.transform] = clone.transform;
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed)
					continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.gameObject = clone;
				Behaviour behaviour = c as Behaviour;
				if (behaviour != null)
					((Behaviour)copy).enabled = behaviour.enabled;
				clone.components.Add(copy);
				map[c] = copy;
				sources.Add(c);
			}
			foreach (Transform child in source.transform.children)
			{
				GameObject childClone = CloneTree(child.gameObject, map, sources);
				childClone.transform.SetParent(clone.transform, false);
			}
			return clone;
		}

		static bool IsCoreType(Type t)
		{
			return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)
				|| t == typeof(Transform) || t == typeof(RectTransform);
		}

		internal static bool IsSerialized(FieldInfo f)
		{
			if (f.IsInitOnly || f.IsLiteral || f.IsNotSerialized)
				return false;
			if (typeof(Delegate).IsAssignableFrom(f.FieldType))
				return false;
			return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
		}

		static void CopyFields(object source, object target, Dictionary<Object, Object> map)
		{
			for (Type t = source.GetType(); t != null && !IsCoreType(t) && t != typeof(object); t = t.BaseType)
			{
				bool engineType = t.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in t.GetFields(Fields))
				{
					if (f.IsInitOnly || f.IsLiteral)
						continue;
					if (!engineType && !IsSerialized(f))
						continue;
					object value = f.GetValue(source);
					object copy;
					if (TryCopyValue(value, f.FieldType, map, 0, out copy))
						f.SetValue(target, copy);
				}
			}
		}

		// Copies a value as Unity's serialization would: Object references remapped into the clone,
		// arrays, lists and [Serializable] classes copied; anything else is left as the clone made it.
		static bool TryCopyValue(object value, Type type, Dictionary<Object, Object> map, int depth, out object copy)
		{
			copy = null;
			if (value == null)
				return type.IsClass && !typeof(Delegate).IsAssignableFrom(type);
			Object obj = value as Object;
			if (obj != null)
			{
				Object mapped;
				copy = map.TryGetValue(obj, out mapped) ? mapped : obj;
				return true;
			}
			Type valueType = value.GetType();
			if (valueType.IsValueType || value is string)
			{
				copy = value;
				return true;
			}
			if (depth >= CopyDepth || value is Delegate)
				return false;
			Array array = value as Array;
			if (array != null)
			{
				Type element = valueType.GetElementType();
				Array newArray = Array.CreateInstance(element, array.Length);
				for (int i = 0; i < array.Length; i++)
				{
					object item;
					if (!TryCopyValue(array.GetValue(i), element, map, depth + 1, out item))
						return false;
					newArray.SetValue(item, i);
				}
				copy = newArray;
				return true;
			}
			if (valueType.IsGenericType && valueType.GetGenericTypeDefinition() == typeof(List<>))
			{
				Type element = valueType.GetGenericArguments()[0];
				IList list = (IList)Activator.CreateInstance(valueType);
				foreach (object item in (IList)value)
				{
					object itemCopy;
					if (!TryCopyValue(item, element, map, depth + 1, out itemCopy))
						return false;
					list.Add(itemCopy);
				}
				copy = list;
				return true;
			}
			if (valueType.IsDefined(typeof(SerializableAttribute), false) && !valueType.IsGenericType)
			{
				object instance = RuntimeHelpers.GetUninitializedObject(valueType);
				for (Type t = valueType; t != null && t != typeof(object); t = t.BaseType)
				{
					foreach (FieldInfo f in t.GetFields(Fields))
					{
						if (f.IsLiteral)
							continue;
						object fieldValue = f.GetValue(value);
						object fieldCopy;
						if (IsSerialized(f) && TryCopyValue(fieldValue, f.FieldType, map, depth + 1, out fieldCopy))
							f.SetValue(instance, fieldCopy);
						else
							f.SetValue(instance, fieldValue);
					}
				}
				copy = instance;
				return true;
			}
			return false;
		}

		// Prefab templates

		internal static GameObject BuildTemplate(string name, IEnumerable<Type> rootComponents)
		{
			GameObject root = new GameObject(name, true, true);
			foreach (Type type in rootComponents)
				root.AddComponent(type);
			FillObject(root, 0);
			return root;
		}

		static void FillObject(GameObject go, int depth)
		{
			foreach (Component c in go.components.ToArray())
			{
				if (!(c is Transform))
					Fill(c, c, go, depth);
			}
		}

		// Gives each unset serialized field a blank: "" for strings, empty arrays and lists, new [Serializable]
		// objects, and for UnityEngine.Object fields a placeholder (a child GameObject named after the field
		// carrying the component, or a blank asset).
		static void Fill(object target, Component owner, GameObject go, int depth)
		{
			for (Type t = target.GetType(); t != null && !IsCoreType(t) && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(Fields))
				{
					if (!IsSerialized(f) || f.FieldType.IsValueType)
						continue;
					object value = f.GetValue(target);
					if (value is Object ? Object.Alive((Object)value) : value != null)
						continue;
					object blank = Blank(f, owner, go, depth);
					if (blank != null)
						f.SetValue(target, blank);
				}
			}
		}

		static object Blank(FieldInfo f, Component owner, GameObject go, int depth)
		{
			Type type = f.FieldType;
			if (type == typeof(string))
				return "";
			if (type.IsArray)
				return Array.CreateInstance(type.GetElementType(), 0);
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
				return Activator.CreateInstance(type);
			if (typeof(Object).IsAssignableFrom(type))
			{
				if (f.IsDefined(typeof(HideInInspector), true))
					return null;
				return Placeholder(type, f.Name, owner, go, depth);
			}
			if (type.IsClass && !type.IsAbstract && !type.IsGenericType && type.IsDefined(typeof(SerializableAttribute), false)
				&& type.GetConstructor(Type.EmptyTypes) != null && depth < PlaceholderDepth)
			{
				object instance = Activator.CreateInstance(type);
				Fill(instance, owner, go, depth + 1);
				return instance;
			}
			return null;
		}

		static Object Placeholder(Type type, string fieldName, Component owner, GameObject go, int depth)
		{
			if (type == typeof(GameObject))
				return NewChild(go, fieldName);
			if (typeof(Transform).IsAssignableFrom(type))
			{
				GameObject child = NewChild(go, fieldName);
				return type == typeof(RectTransform) ? child.MakeRectTransform() : child.transform;
			}
			if (typeof(Component).IsAssignableFrom(type))
			{
				Component own = go.GetComponent(type);
				if (own != null && !ReferenceEquals(own, owner))
					return own;
				Type concrete = Concrete(type);
				if (concrete == null || depth >= PlaceholderDepth)
					return null;
				GameObject child = NewChild(go, fieldName);
				Component component = child.AddComponent(concrete);
				FillObject(child, depth + 1);
				return component;
			}
			Type assetType = Concrete(type);
			if (assetType == null || type == typeof(Object))
				return null;
			Object asset = (Object)Activator.CreateInstance(assetType, true);
			asset.name = fieldName;
			return asset;
		}

		static GameObject NewChild(GameObject parent, string name)
		{
			GameObject child = new GameObject(name, parent.template, parent.transform is RectTransform);
			child.transform.SetParent(parent.transform, false);
			return child;
		}

		static Type Concrete(Type type)
		{
			if (!type.IsAbstract && !type.IsInterface)
				return type;
			Type found;
			if (!concreteTypes.TryGetValue(type, out found))
			{
				found = FindConcrete(type);
				concreteTypes[type] = found;
			}
			return found;
		}

		static Type FindConcrete(Type type)
		{
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] types;
				try
				{
					types = assembly.GetTypes();
				}
				catch (ReflectionTypeLoadException e)
				{
					types = e.Types;
				}
				foreach (Type t in types)
				{
					if (t != null && !t.IsAbstract && type.IsAssignableFrom(t) && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
						return t;
				}
			}
			return null;
		}

		// Finds a component type named in a prefab file, by full or simple name, across the loaded assemblies.
		static readonly Dictionary<string, Type> resolved = new Dictionary<string, Type>();
		static readonly Dictionary<Type, Type> concreteTypes = new Dictionary<Type, Type>();

		internal static Type ResolveComponentType(string name)
		{
			Type found;
			if (!resolved.TryGetValue(name, out found) || found == null)
			{
				found = FindComponentType(name);
				resolved[name] = found;
			}
			return found;
		}

		static Type FindComponentType(string name)
		{
			Type bySimpleName = null;
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] types;
				try
				{
					types = assembly.GetTypes();
				}
				catch (ReflectionTypeLoadException e)
				{
					types = e.Types;
				}
				foreach (Type t in types)
				{
					if (t == null || !typeof(Component).IsAssignableFrom(t))
						continue;
					if (t.FullName == name)
						return t;
					if (bySimpleName == null && t.Name == name)
						bySimpleName = t;
				}
			}
			return bySimpleName;
		}
	}
}
