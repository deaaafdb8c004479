// Part of the Unity engine stand-in: scene loads. Scenes are not written: a loaded scene starts empty, and every root object not kept by DontDestroyOnLoad is destroyed.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		internal string sceneName;
		internal int index;

		public string name
		{
			get { return sceneName; }
		}

		public int buildIndex
		{
			get { return index; }
		}
	}

	public enum LoadSceneMode
	{
		Single,
		Additive
	}

	public static class SceneManager
	{
		static readonly List<string> names = new List<string> { "" };
		static Scene active = new Scene { sceneName = "" };
		static string pending;
		static AsyncOperation pendingOperation;

		// Raised once a loaded scene's roots are gone, so that the host can create what the scene holds.
		public static event Action<Scene, LoadSceneMode> sceneLoaded;

		public static Scene GetActiveScene()
		{
			return active;
		}

		public static void LoadScene(int sceneBuildIndex)
		{
			LoadSceneAsync(sceneBuildIndex >= 0 && sceneBuildIndex < names.Count ? names[sceneBuildIndex] : sceneBuildIndex.ToString());
		}

		// The load happens at the end of the current frame, as in Unity.
		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			pending = sceneName;
			pendingOperation = new AsyncOperation();
			return pendingOperation;
		}

		internal static void FinishPendingLoad()
		{
			if (pending == null)
				return;
			string sceneName = pending;
			AsyncOperation operation = pendingOperation;
			pending = null;
			pendingOperation = null;
			Engine.DestroyRoots(false);
			if (!names.Contains(sceneName))
				names.Add(sceneName);
			active.sceneName = sceneName;
			active.index = names.IndexOf(sceneName);
			sceneLoaded?.Invoke(active, LoadSceneMode.Single);
			operation.done = true;
		}

		internal static void Reset()
		{
			names.Clear();
			names.Add("");
			active = new Scene { sceneName = "" };
			pending = null;
			pendingOperation = null;
		}
	}
}
