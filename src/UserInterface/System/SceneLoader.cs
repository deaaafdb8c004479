/*
 * ChangeScene creates a helper object that survives scene loads. The helper loads the target scene
 * asynchronously in a coroutine, invokes the callback once loading finishes and then destroys
 * itself.
 */
using System;
using UnityEngine;
using System.Collections;

namespace UserInterface.System
{
	public class SceneLoader : MonoBehaviour
	{
		public static void ChangeScene(string toScene, Action callback)
		{
			GameObject loaderObject = new GameObject();

			// Without this, the scene change would destroy the loader and stop its coroutine
			// before the callback ran.
			DontDestroyOnLoad(loaderObject);

			loaderObject.name = "Scene Loader";

			SceneLoader loader = loaderObject.AddComponent<SceneLoader>();

			loader.StartLoadCoroutine(toScene, callback);
		}

		public void StartLoadCoroutine(string toScene, Action callback)
		{
			StartCoroutine(SceneLoad(toScene, callback));
		}

		private IEnumerator SceneLoad(string toScene, Action callback = null)
		{
			yield return Application.LoadLevelAsync(toScene);

			if (callback != null)
			{
				callback();
			}

			Destroy(gameObject);
		}
	}
}
