using UnityEngine;

/// <summary>
/// Tells whether this session is the first one on this device, so the first-play funnel events
/// are sent only then.
/// </summary>
public static class FirstPlayAnalytics
{
	private const string _PLAYED_KEY = "FirstPlayDone";

	private static bool _isFirstPlay;

	/// <summary>
	/// Called once at launch; the device counts as played from then on.
	/// </summary>
	public static void Init()
	{
		_isFirstPlay = PlayerPrefs.GetInt(_PLAYED_KEY) == 0;
		PlayerPrefs.SetInt(_PLAYED_KEY, 1);
		PlayerPrefs.Save();
	}

	public static bool IsFirstPlay()
	{
		return _isFirstPlay;
	}
}
