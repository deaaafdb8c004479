using System.Collections.Generic;
using UnityEngine;
using ParseModule;

public static class Audio
{
    #region Instance Variables

    /// <summary>
    /// Audio Clips
    /// </summary>
    private static Dictionary<string, AudioClip> _audioClips;

    #endregion

    #region Methods

    /// <summary>
    /// Prepare for io
    /// </summary>
    public static void Initialize()
    {
        _audioClips = new Dictionary<string, AudioClip>();

        // Instantiate Asset Array 
        Object[] bundle = AssetLibrary.Load("audio_clips");

        // Clip names become dictionary keys, so two assets with the same name make Add throw and
        // end initialization part way.
        for (int i = 0; i < bundle.Length; i++)
            _audioClips.Add(bundle[i].name, (AudioClip)bundle[i]);
    }

    /// <summary>
    /// Get clip from audio bundle
    /// </summary>
    /// <param name="clipName"></param>
    /// <returns></returns>
    public static AudioClip GetClip(string clipName)
    {
        AudioClip temp = new AudioClip();

        // On a missing name TryGetValue sets temp to null, so callers get null after the error is
        // logged.
        if (_audioClips == null || !_audioClips.TryGetValue(clipName, out temp))
        {
            Debug.LogError("Audio Load Exception : No audio clip with the name " + clipName + " was found.");
        }
        return temp;
    }

    #endregion
}
