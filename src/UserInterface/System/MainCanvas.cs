using System;
using System.Collections.Generic;
using UnityEngine;

using Object = UnityEngine.Object;

namespace UserInterface.System
{
	/// <summary>
	/// The one canvas that all UI goes onto. It is loaded from its resource on first use and kept
	/// across scene loads; each UiDepth is a layer under it, later depths in front.
	/// </summary>
	public class MainCanvas : MonoBehaviour
	{
		private const string _RESOURCE = "MainCanvas";

		private static MainCanvas _instance;

		private readonly Dictionary<UiDepth, Transform> _layers = new Dictionary<UiDepth, Transform>();

		private static MainCanvas Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = Instantiate(Resources.Load<MainCanvas>(_RESOURCE));
					_instance.name = _RESOURCE;
					DontDestroyOnLoad(_instance.gameObject);
				}

				return _instance;
			}
		}

		private void Awake()
		{
			// Layers are made in enum order, so a later depth is a later sibling and draws in front.
			foreach (UiDepth depth in Enum.GetValues(typeof(UiDepth)))
			{
				GameObject layer = new GameObject(depth.ToString(), typeof(RectTransform));
				layer.transform.SetParent(transform, false);
				_layers.Add(depth, layer.transform);
			}
		}

		/// <summary>
		/// Spawns the named resource at the depth; null when the resource is missing.
		/// </summary>
		public static GameObject AddGameObject(string resourceName, UiDepth depth)
		{
			GameObject prefab = Load<GameObject>(resourceName);

			if (prefab == null)
			{
				return null;
			}

			GameObject spawned = Instantiate(prefab, Instance._layers[depth], false);
			spawned.name = resourceName;
			return spawned;
		}

		public static T Add<T>(string resourceName, UiDepth depth, string name) where T : Component
		{
			T prefab = Load<T>(resourceName);

			if (prefab == null)
			{
				return null;
			}

			return Add(prefab, depth, name);
		}

		public static T Add<T>(T prefab, UiDepth depth, string name) where T : Component
		{
			return Add(prefab, Instance._layers[depth], name, false);
		}

		/// <summary>
		/// Spawns a copy of the prefab under the parent; as with Transform.SetParent, the copy keeps
		/// its world position unless worldPositionStays is false.
		/// </summary>
		public static T Add<T>(T prefab, Transform parent, string name, bool worldPositionStays = true) where T : Component
		{
			T spawned = Instantiate(prefab, parent, worldPositionStays);

			if (spawned == null)
			{
				return null;
			}

			spawned.name = name;
			return spawned;
		}

		private static T Load<T>(string resourceName) where T : Object
		{
			T resource = Resources.Load<T>(resourceName);

			if (resource == null)
			{
				Debug.LogError("MainCanvas : Could not load UI resource " + resourceName);
			}

			return resource;
		}
	}
}
