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

		static bool IsSerialized(FieldInfo f)
		{
			if (f.IsInitOnly)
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
					if (f.IsInitOnly)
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
		//
		// A prefab file (Resources/<Name>.prefab) holds one entry a line; blank lines and lines starting with # are ignored.
		//   TypeName                a component on the root object
		//   field: TypeA TypeB      the placeholder made for the serialized field of that name also carries these components
		//   field[N], field[N]: A   an array or List field gets N placeholders (each also carrying those components)
		//   /ChildName: TypeA       a named child of the root carrying these components (/ChildName alone: an empty child)
		//   field = value           the value of a plain serialized field (text, number, true/false) of a root component
		//   field = /ChildName      the field points at that named child (its component of the field's type) instead of a placeholder
		//   /ChildName.field = value  the same, for a field of a component of that named child

		// The field entries of the prefab file being built. They apply to the fields of that name in placeholders
		// too (e.g. _levelIcons[30] gives each page placeholder of _pages[2] its 30 icons).
		static Dictionary<string, FieldEntry> entries;

		sealed class FieldEntry
		{
			public int count;
			public List<Type> types;
		}

		internal static GameObject BuildTemplate(string name, string[] lines, string path)
		{
			GameObject root = new GameObject(name, true, true);
			Dictionary<string, FieldEntry> fields = new Dictionary<string, FieldEntry>();
			List<GameObject> children = new List<GameObject>();
			List<KeyValuePair<string, string>> values = new List<KeyValuePair<string, string>>();
			foreach (string raw in lines)
			{
				string line = raw.Trim();
				if (line.Length == 0 || line.StartsWith("#"))
					continue;
				int equals = line.IndexOf('=');
				if (equals > 0)
				{
					values.Add(new KeyValuePair<string, string>(line.Substring(0, equals).Trim(), line.Substring(equals + 1).Trim()));
					continue;
				}
				int colon = line.IndexOf(':');
				string head = (colon < 0 ? line : line.Substring(0, colon)).Trim();
				List<Type> types = ResolveTypes(colon < 0 ? "" : line.Substring(colon + 1), path);
				int bracket = head.IndexOf('[');
				if (head.StartsWith("/"))
				{
					children.Add(NewChild(root, head.Substring(1).Trim()));
					AddComponents(children[children.Count - 1], types);
				}
				else if (colon < 0 && bracket < 0)
					AddComponents(root, ResolveTypes(head, path));
				else
				{
					FieldEntry entry = new FieldEntry { types = types };
					if (bracket >= 0)
					{
						entry.count = int.Parse(head.Substring(bracket + 1, head.IndexOf(']') - bracket - 1));
						head = head.Substring(0, bracket).Trim();
					}
					fields[head] = entry;
				}
			}
			entries = fields;
			FillObject(root, new HashSet<Type>());
			foreach (GameObject child in children)
				FillObject(child, new HashSet<Type>());
			entries = null;
			SetValues(root, values, path);
			return root;
		}

		// A key is a field of a root component (or of a named child: /Child.field), or a path through the placeholders' fields (a.b.c); ".active" on a
		// GameObject sets whether it starts active, and the value null empties a field.
		static void SetValues(GameObject root, List<KeyValuePair<string, string>> values, string path)
		{
			foreach (KeyValuePair<string, string> value in values)
			{
				string[] names = value.Key.Split('.');
				GameObject owner = root;
				if (names[0].StartsWith("/"))
				{
					owner = root.transform.Find(names[0].Substring(1)).gameObject;
					names = value.Key.Substring(names[0].Length + 1).Split('.');
				}
				object target = null;
				FieldInfo field = null;
				foreach (Component c in owner.components)
				{
					field = SerializedField(c, names[0]);
					if (field != null)
					{
						target = c;
						break;
					}
				}
				bool active = names.Length > 1 && names[names.Length - 1] == "active";
				for (int i = 1; field != null && i < names.Length - (active ? 1 : 0); i++)
				{
					target = field.GetValue(target);
					field = target == null ? null : SerializedField(target, names[i]);
				}
				GameObject go = field != null && active ? field.GetValue(target) as GameObject : null;
				if (go != null)
					go.SetActive(bool.Parse(value.Value));
				else if (field != null && !active && value.Value.StartsWith("/"))
					field.SetValue(target, ChildReference(root, value.Value.Substring(1), field, target));
				else if (field != null && !active)
					field.SetValue(target, value.Value == "null" ? null : Convert.ChangeType(value.Value, field.FieldType, global::System.Globalization.CultureInfo.InvariantCulture));
				else
					Debug.LogError("Prefab " + path + " sets an unknown field: " + value.Key);
			}
		}

		// The named child, or its component of the field's type; the placeholder that the field had is dropped.
		static object ChildReference(GameObject root, string name, FieldInfo field, object target)
		{
			GameObject child = root.transform.Find(name).gameObject;
			Object old = field.GetValue(target) as Object;
			GameObject placeholder = old as GameObject ?? (old as Component)?.gameObject;
			if (placeholder != null && placeholder != child && placeholder.name == field.Name)
				placeholder.transform.DetachFromParent();
			return field.FieldType == typeof(GameObject) ? child : (object)child.GetComponent(field.FieldType);
		}

		static FieldInfo SerializedField(object target, string name)
		{
			for (Type t = target.GetType(); t != null && !IsCoreType(t) && t != typeof(object); t = t.BaseType)
			{
				FieldInfo field = t.GetField(name, Fields);
				if (field != null)
					return IsSerialized(field) ? field : null;
			}
			return null;
		}

		static List<Type> ResolveTypes(string names, string path)
		{
			List<Type> types = new List<Type>();
			foreach (string typeName in names.Split((char[])null, StringSplitOptions.RemoveEmptyEntries))
			{
				Type type = ResolveComponentType(typeName);
				if (type == null)
					Debug.LogError("Prefab " + path + " names an unknown component type: " + typeName);
				else
					types.Add(type);
			}
			return types;
		}

		static void AddComponents(GameObject go, List<Type> types)
		{
			foreach (Type type in types)
				go.AddComponent(type);
		}

		static void FillObject(GameObject go, HashSet<Type> path)
		{
			foreach (Component c in go.components.ToArray())
			{
				if (!(c is Transform))
					Fill(c, c, go, path);
			}
		}

		// Gives each unset serialized field a blank: "" for strings, arrays and lists (empty unless the prefab file
		// gives a count), new [Serializable] objects, and for UnityEngine.Object fields a placeholder (a child
		// GameObject named after the field carrying the component, or a blank asset). Placeholders are filled in
		// turn, except for a type already being filled further up (so a cycle of types ends).
		static void Fill(object target, Component owner, GameObject go, HashSet<Type> path)
		{
			Type own = target.GetType();
			if (!path.Add(own))
				return;
			for (Type t = own; t != null && !IsCoreType(t) && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(Fields))
				{
					if (!IsSerialized(f) || f.FieldType.IsValueType)
						continue;
					object value = f.GetValue(target);
					if (value is Object ? Object.Alive((Object)value) : value != null)
						continue;
					if (typeof(Object).IsAssignableFrom(f.FieldType) && f.IsDefined(typeof(HideInInspector), true))
						continue;
					FieldEntry entry;
					entries.TryGetValue(f.Name, out entry);
					object blank = Blank(f.FieldType, f.Name, owner, go, entry, path);
					if (blank != null)
						f.SetValue(target, blank);
				}
			}
			path.Remove(own);
		}

		static object Blank(Type type, string name, Component owner, GameObject go, FieldEntry entry, HashSet<Type> path)
		{
			List<Type> types = entry != null ? entry.types : new List<Type>();
			int count = entry != null ? entry.count : 0;
			if (type.IsValueType)
				return Activator.CreateInstance(type);
			if (type == typeof(string))
				return "";
			if (type.IsArray)
			{
				Array array = Array.CreateInstance(type.GetElementType(), count);
				for (int i = 0; i < count; i++)
					array.SetValue(Blank(type.GetElementType(), name + "[" + i + "]", owner, go, new FieldEntry { types = types }, path), i);
				return array;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(type);
				for (int i = 0; i < count; i++)
					list.Add(Blank(type.GetGenericArguments()[0], name + "[" + i + "]", owner, go, new FieldEntry { types = types }, path));
				return list;
			}
			if (typeof(Object).IsAssignableFrom(type))
				return Placeholder(type, name, owner, go, entry, path);
			if (type.IsClass && !type.IsAbstract && !type.IsGenericType && type.IsDefined(typeof(SerializableAttribute), false)
				&& type.GetConstructor(Type.EmptyTypes) != null)
			{
				object instance = Activator.CreateInstance(type);
				Fill(instance, owner, go, path);
				return instance;
			}
			return null;
		}

		// A field that the prefab file names (and each element of an array) always gets a child of its own.
		static Object Placeholder(Type type, string fieldName, Component owner, GameObject go, FieldEntry entry, HashSet<Type> path)
		{
			List<Type> types = entry != null ? entry.types : new List<Type>();
			if (type == typeof(GameObject))
				return NewPlaceholderChild(go, fieldName, null, types, path);
			if (typeof(Transform).IsAssignableFrom(type))
			{
				GameObject child = NewPlaceholderChild(go, fieldName, null, types, path);
				return type == typeof(RectTransform) ? child.MakeRectTransform() : child.transform;
			}
			if (typeof(Component).IsAssignableFrom(type))
			{
				// A field of the game's own type refers to the one that the object or an ancestor carries, as a
				// prefab's parts refer back to its control.
				Component own = go.GetComponent(type);
				for (Transform up = go.transform.parent; own == null && up != null && type.Assembly != typeof(Object).Assembly; up = up.parent)
					own = up.gameObject.GetComponent(type);
				if (own != null && !ReferenceEquals(own, owner) && entry == null)
					return own;
				Type concrete = Concrete(type);
				if (concrete == null)
					return null;
				return NewPlaceholderChild(go, fieldName, concrete, types, path).GetComponent(concrete);
			}
			Type assetType = Concrete(type);
			if (assetType == null || type == typeof(Object))
				return null;
			Object asset = (Object)Activator.CreateInstance(assetType, true);
			asset.name = fieldName;
			return asset;
		}

		// A child carrying the component (if any) and the extra types, and, as Unity's buttons and toggles carry
		// one, an Image beside a Selectable; its components are filled in turn.
		static GameObject NewPlaceholderChild(GameObject go, string name, Type component, List<Type> types, HashSet<Type> path)
		{
			GameObject child = NewChild(go, name);
			if (component != null)
				child.AddComponent(component);
			AddComponents(child, types);
			if (child.GetComponent<UI.Selectable>() != null && child.GetComponent<UI.Graphic>() == null)
				child.AddComponent<UI.Image>();
			FillObject(child, path);
			return child;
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
				concreteTypes[type] = found = FindConcrete(type);
			return found;
		}

		static Type FindConcrete(Type type)
		{
			foreach (Type t in LoadedTypes())
			{
				if (!t.IsAbstract && type.IsAssignableFrom(t) && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
					return t;
			}
			return null;
		}

		// Finds a component type named in a prefab file, by full or simple name, across the loaded assemblies.
		static readonly Dictionary<string, Type> resolved = new Dictionary<string, Type>();
		static readonly Dictionary<Type, Type> concreteTypes = new Dictionary<Type, Type>();

		static Type ResolveComponentType(string name)
		{
			Type found;
			if (!resolved.TryGetValue(name, out found))
				resolved[name] = found = FindComponentType(name);
			return found;
		}

		static Type FindComponentType(string name)
		{
			Type bySimpleName = null;
			foreach (Type t in LoadedTypes())
			{
				if (!typeof(Component).IsAssignableFrom(t))
					continue;
				if (t.FullName == name)
					return t;
				if (bySimpleName == null && t.Name == name)
					bySimpleName = t;
			}
			return bySimpleName;
		}

		static IEnumerable<Type> LoadedTypes()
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
					if (t != null)
						yield return t;
				}
			}
		}
	}
}
