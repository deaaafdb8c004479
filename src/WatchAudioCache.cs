/*
 * A static lookup of inspector-assigned clips by index, through the instance set in Awake. An
 * index past the end returns null.
 */
using System.Collections.Generic;
using UnityEngine;

public class WatchAudioCache : MonoBehaviour
{
    public List<AudioClip> audioClips;
    private static WatchAudioCache _instance;

    private void Awake()
    {
        _instance = this;
    }

    public static AudioClip GetClip(int index)
    {
        if (index >= _instance.audioClips.Count)
        {
            return null;
        }

        return _instance.audioClips[index];
    }
}
