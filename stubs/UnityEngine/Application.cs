// Part of the Unity engine stand-in: Application (scene loads, persistent data folder, fixed platform values).
using System;
using System.IO;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Application
	{
		static string persistentPath = Path.Combine(AppContext.BaseDirectory, "PersistentData");

		// Settable so that tests point it at a temp folder; the folder is created when read.
		public static string persistentDataPath
		{
			get
			{
				Directory.CreateDirectory(persistentPath);
				return persistentPath;
			}
			set { persistentPath = value; }
		}

		// The stand-in plays an Android phone; settable so that a test plays another platform.
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;

		public static bool isPlaying
		{
			get { return true; }
		}

		public static SystemLanguage systemLanguage
		{
			get { return SystemLanguage.English; }
		}

		// There is no network here.
		public static NetworkReachability internetReachability
		{
			get { return NetworkReachability.NotReachable; }
		}

		public static int loadedLevel
		{
			get { return SceneManager.GetActiveScene().buildIndex; }
		}

		public static void LoadLevel(int index)
		{
			SceneManager.LoadScene(index);
		}

		public static AsyncOperation LoadLevelAsync(string name)
		{
			return SceneManager.LoadSceneAsync(name);
		}

		// Nothing is opened here: the address is logged.
		public static void OpenURL(string url)
		{
			Debug.Log("OpenURL: " + url);
		}

		public static void Quit()
		{
			PlayerPrefs.Save();
		}
	}

	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaCarrierDataNetwork,
		ReachableViaLocalAreaNetwork
	}

	// The platforms the game names, with Unity's values.
	public enum RuntimePlatform
	{
		OSXPlayer = 1,
		WindowsPlayer = 2,
		OSXWebPlayer = 3,
		WindowsWebPlayer = 5,
		IPhonePlayer = 8,
		Android = 11,
		WebGLPlayer = 17,
		WSAPlayerX86 = 18,
		WSAPlayerX64 = 19,
		WSAPlayerARM = 20,
		WP8Player = 21
	}

	// The languages the game names, with Unity's values.
	public enum SystemLanguage
	{
		Chinese = 6,
		English = 10,
		French = 14,
		German = 15,
		Indonesian = 20,
		Italian = 21,
		Japanese = 22,
		Korean = 23,
		Portuguese = 28,
		Russian = 30,
		Spanish = 34,
		ChineseSimplified = 40,
		ChineseTraditional = 41
	}
}
