// Part of the Unity engine stand-in: Resources (TextAssets from files, prefabs from .prefab files (format in Prefab.cs), blank art placeholders) and TextAsset.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		static readonly Dictionary<string, Object> art = new Dictionary<string, Object>();

		// The folder that stands in for the Resources folders (src/Resources is copied to the output).
		static readonly string rootPath = Path.Combine(AppContext.BaseDirectory, "Resources");

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static T Load<T>(string path) where T : Object
		{
			return Load(path, typeof(T)) as T;
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			if (systemTypeInstance == typeof(GameObject) || typeof(Component).IsAssignableFrom(systemTypeInstance))
			{
				GameObject prefab = LoadPrefab(path);
				if (prefab == null || systemTypeInstance == typeof(GameObject))
					return prefab;
				return prefab.GetComponent(systemTypeInstance);
			}
			if (systemTypeInstance == typeof(TextAsset))
				return LoadText(path);
			if (systemTypeInstance == typeof(Object))
				return (Object)LoadPrefab(path) ?? LoadText(path);
			return LoadArt(path, systemTypeInstance);
		}

		/// <summary>
		/// Loads at once and marks the request done before it is returned, unlike Unity, where an
		/// asynchronous load finishes on a later frame.
		/// </summary>
		public static ResourceRequest LoadAsync<T>(string path) where T : Object
		{
			ResourceRequest request = new ResourceRequest();
			request.loaded = Load(path, typeof(T));
			request.done = true;
			return request;
		}

		internal static void ClearCache()
		{
			prefabs.Clear();
			art.Clear();
		}

		static GameObject LoadPrefab(string path)
		{
			GameObject prefab;
			if (prefabs.TryGetValue(path, out prefab) && Object.Alive(prefab))
				return prefab;
			string file = FindFile(path, true);
			if (file == null)
				return null;
			prefab = Cloner.BuildTemplate(LastSegment(path), File.ReadAllLines(file), path);
			prefabs[path] = prefab;
			return prefab;
		}

		static TextAsset LoadText(string path)
		{
			string file = FindFile(path, false);
			if (file == null)
				return null;
			TextAsset asset = new TextAsset(File.ReadAllBytes(file));
			asset.name = LastSegment(path);
			return asset;
		}

		/// <summary>
		/// Any non-abstract type gets a blank object named after the path's last segment even when
		/// no file exists at that path, unlike Unity, which gives null for a missing asset.
		/// </summary>
		static Object LoadArt(string path, Type type)
		{
			if (type.IsAbstract)
				return null;
			string key = type.FullName + ":" + path;
			Object asset;
			if (art.TryGetValue(key, out asset) && Object.Alive(asset))
				return asset;
			asset = (Object)Activator.CreateInstance(type, true);
			asset.name = LastSegment(path);
			art[key] = asset;
			return asset;
		}

		static string LastSegment(string path)
		{
			int slash = path.LastIndexOf('/');
			return slash < 0 ? path : path.Substring(slash + 1);
		}

		// Finds <rootPath>/<path>.<any extension>; names match without regard to case, as in Unity.
		static string FindFile(string path, bool prefab)
		{
			string[] parts = path.Split('/');
			string dir = rootPath;
			if (!Directory.Exists(dir))
				return null;
			for (int i = 0; i < parts.Length - 1; i++)
			{
				string next = null;
				foreach (string d in Directory.GetDirectories(dir))
				{
					if (string.Equals(Path.GetFileName(d), parts[i], StringComparison.OrdinalIgnoreCase))
					{
						next = d;
						break;
					}
				}
				if (next == null)
					return null;
				dir = next;
			}
			string name = parts[parts.Length - 1];
			string[] files = Directory.GetFiles(dir);
			Array.Sort(files, StringComparer.Ordinal);
			foreach (string f in files)
			{
				bool isPrefab = string.Equals(Path.GetExtension(f), ".prefab", StringComparison.OrdinalIgnoreCase);
				if (isPrefab == prefab && string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase))
					return f;
			}
			return null;
		}
	}

	public class TextAsset : Object
	{
		readonly byte[] data;

		TextAsset() : this(new byte[0])
		{
		}

		internal TextAsset(byte[] bytes)
		{
			data = bytes;
		}

		public string text
		{
			get
			{
				string s = Encoding.UTF8.GetString(data);
				return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
			}
		}

		public byte[] bytes
		{
			get { return data; }
		}

		public override string ToString()
		{
			return text;
		}
	}
}
