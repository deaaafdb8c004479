// Part of the Unity engine stand-in: Application (scene loads, persistent data folder, platform values set by the host or tests).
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

		public static bool isPlaying
		{
			get { return true; }
		}

		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;

		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.NotReachable;

		public static int loadedLevel
		{
			get { return SceneManager.GetActiveScene().buildIndex; }
		}

		public static string loadedLevelName
		{
			get { return SceneManager.GetActiveScene().name; }
		}

		public static void LoadLevel(int index)
		{
			SceneManager.LoadScene(index);
		}

		public static void LoadLevel(string name)
		{
			SceneManager.LoadScene(name);
		}

		public static AsyncOperation LoadLevelAsync(string name)
		{
			return SceneManager.LoadSceneAsync(name);
		}

		public static void OpenURL(string url)
		{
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

	public enum SystemLanguage
	{
		Afrikaans = 0,
		Arabic = 1,
		Basque = 2,
		Belarusian = 3,
		Bulgarian = 4,
		Catalan = 5,
		Chinese = 6,
		Czech = 7,
		Danish = 8,
		Dutch = 9,
		English = 10,
		Estonian = 11,
		Faroese = 12,
		Finnish = 13,
		French = 14,
		German = 15,
		Greek = 16,
		Hebrew = 17,
		Icelandic = 19,
		Indonesian = 20,
		Italian = 21,
		Japanese = 22,
		Korean = 23,
		Latvian = 24,
		Lithuanian = 25,
		Norwegian = 26,
		Polish = 27,
		Portuguese = 28,
		Romanian = 29,
		Russian = 30,
		SerboCroatian = 31,
		Slovak = 32,
		Slovenian = 33,
		Spanish = 34,
		Swedish = 35,
		Thai = 36,
		Turkish = 37,
		Ukrainian = 38,
		Vietnamese = 39,
		ChineseSimplified = 40,
		ChineseTraditional = 41,
		Unknown = 42,
		Hungarian = 18
	}
}
