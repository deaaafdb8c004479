/*
 * Plays game audio through Unity AudioSources owned by one scene object that persists across scene
 * loads: a small round-robin pool for one-shot effects, a main and a secondary music track, a
 * looping line effect, and dedicated totem and lever sources. Start builds the pool before loading
 * saved preferences, because the effects-volume setter pushes its value into every pooled source.
 * Volumes and mute flags are saved through PlayerPrefs, and the volume getters return zero while
 * muted, so the fades and updates that read them honour muting. Fades are coroutines that advance
 * an index by deltaTime divided by the fade time until it reaches one. Named sound clips come from
 * the static Audio lookup.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class AudioPool : MonoBehaviour
{
    /// <summary>
    /// PlayerPrefs keys. Volumes are stored as floats and mute flags as ints, and any nonzero int
    /// reads back as muted.
    /// </summary>
    private const string _PREF_MUSIC_VOLUME = "cfg_MusicVolume";
    private const string _PREF_EFFECTS_VOLUME = "cfg_EffectsVolume";
    private const string _PREF_MUSIC_MUTED = "cfg_MusicMuted";
    private const string _PREF_EFFECTS_MUTED = "cfg_EffectsMuted";

    /// <summary>
    /// Default fade length in seconds, used by StopGrowLoop and as the default argument of both
    /// loop fades.
    /// </summary>
    private const float _fadeTime = 1.0f;

    /// <summary>
    /// Raised by UpdateEffects with the effects volume, which is zero while effects are muted.
    /// </summary>
    public delegate void VolumeUpdate(float volume);
    public event VolumeUpdate VolumeUpdateEvent;

    private static AudioPool _instance;
    public static AudioPool Instance
    {
        get
        {
            // Only the first access searches the scene; later ones return the cached instance, and
            // null is returned if no AudioPool exists.
            if (_instance != null)
            {
                return _instance;
            }

            _instance = FindObjectOfType(typeof(AudioPool)) as AudioPool;

            return _instance;
        }
    }

    [SerializeField]
    private GameObject _effectObject;

    /// <summary>
    /// Effect pool that PlaySound cycles through using _poolIndex.
    /// </summary>
    private List<AudioSource> effectSources = new List<AudioSource>();

    private List<AudioClip> _lineEffects;

    public AudioSource lineEffect;
    public AudioSource music;
    public AudioSource secondaryMusic;
    bool _loopPlaying = false;

    /// <summary>
    /// Wrap point for _poolIndex. PlaySound compares the index against this value, not against the
    /// list count.
    /// </summary>
    int _poolSize = 5;
    int _poolIndex = 0;

    private Coroutine _fadeIn;
    private Coroutine _fadeOut;

    void Start()
    {
        DontDestroyOnLoad(gameObject);
        // Sources are created before LoadPrefs so that the EffectsVolume setter, through
        // UpdateEffects, sets their volume. Sources added later keep their default volume until
        // the next UpdateEffects.
        CreateSoundPool(_poolSize);

        LoadPrefs();
    }

    private void LoadPrefs()
    {
        // Defaults are 0.5 for music and 1.0 for effects. Each setter also writes its value back
        // to PlayerPrefs and applies it. The mute setters return early when the flag is unchanged,
        // so only a stored mute triggers a second update.
        MusicVolume = PlayerPrefs.GetFloat(_PREF_MUSIC_VOLUME, 0.5f);
        EffectsVolume = PlayerPrefs.GetFloat(_PREF_EFFECTS_VOLUME, 1.0f);
        MusicMuted = (PlayerPrefs.GetInt(_PREF_MUSIC_MUTED, 0) == 0)? false : true;
        EffectsMuted = (PlayerPrefs.GetInt(_PREF_EFFECTS_MUTED, 0) == 0)? false : true;
    }

    //creates a pool of sound sources to play all effects
    public void CreateSoundPool( int num )
    {
        for( int i = 0; i < num; i++ )
        {
            effectSources.Add(AddSource());
        }
    }

    private AudioSource AddSource()
    {
        // Every pooled source sits on the same _effectObject. playOnAwake is off so a source stays
        // silent until PlaySound assigns a clip.
        AudioSource adSource = _effectObject.AddComponent<AudioSource>();
        adSource.playOnAwake = false;
        return adSource;
    }

    /// <summary>
    /// Play a sound from the primary source
    /// </summary>
    /// <param name="clip"></param>
    /// <returns></returns>
    public AudioSource PlaySound( AudioClip clip )
    {
        // Round-robin: with five sources, the sixth call wraps to source 0 and stops whatever it
        // was playing. Pitch is reset to 1 because the pitched overload may have changed it. The
        // source is returned so the caller can adjust it further.
        if( _poolIndex == _poolSize )
        {
            _poolIndex = 0;
        }

        AudioSource source = effectSources[ _poolIndex ];
        source.Stop();
        source.pitch = 1f;
        source.clip = clip;
        source.Play();
        _poolIndex++;
        return source;
    }

    /// <summary>
    /// Overload for Play Sound to include pitch
    /// </summary>
    /// <param name="clip"></param>
    /// <param name="pitch"></param>
    /// <returns></returns>
    public AudioSource PlaySound(AudioClip clip, float pitch)
    {
        // Same rotation as the other overload. The given pitch stays on the source until that
        // source is reused.
        if (_poolIndex == _poolSize)
        {
            _poolIndex = 0;
        }

        AudioSource source = effectSources[_poolIndex];
        source.Stop();
        source.pitch = pitch;
        source.clip = clip;
        source.Play();
        _poolIndex++;
        return source;
    }

    //plays the music that comes in
    public void PlayNewMusic( AudioClip clip, AudioClip secondClip, float fadeTime)
    {
        // Skips only when both tracks already play what is asked; a null second clip asks for a
        // silent secondary track.
        if (music.clip == clip && music.isPlaying && (secondClip == null ? !secondaryMusic.isPlaying : secondaryMusic.clip == secondClip && secondaryMusic.isPlaying))
        {
            return;
        }

        StartCoroutine(FadeMainTrack(clip, fadeTime, secondClip, 0f));
    }

    //plays music no matter what
    public void ForceNewMusicTrack(AudioClip clip, AudioClip secondClip, float fadeTime, float delay = 0)
    {
        // Only a track already playing this clip is left alone; a stopped source still holding it
        // is restarted.
        if (music.clip != clip || !music.isPlaying)
        {
            StartCoroutine(FadeMainTrack(clip, fadeTime, secondClip, delay));
        }
    }

    public void PlayNewMusic(AudioClip clip, AudioClip secondClip, float fadeTime, float delay)
    {
        // Only the main track is compared here, so a different secondary clip alone does not start
        // a new fade.
        if (music.clip == clip && music.isPlaying)
        {
            return;
        }

        StartCoroutine(FadeMainTrack(clip, fadeTime, secondClip, delay));
    }

    //plays the sound in the secondary source
    public void PlaySingleSound( AudioClip clip )
    {
        // A new play is suppressed if any pooled source is already playing this clip. The music
        // and line-effect sources are not checked.
        bool isNew = true;

        //loop through the other sources to see if it is already playing
        for (int i = 0; i < effectSources.Count; i++)
        {
            if (effectSources[i].clip == clip && effectSources[i].isPlaying)
            {
                isNew = false;
            }
        }

        if(isNew)
        {
            PlaySound(clip);
        }
    }

    //creates a list of ids
    public void CreateEffectList( List <int> ids )
    {
        // Position i holds the path sound for ids[i]. The lookup uses GridSprites' dictionary
        // indexer, which throws KeyNotFoundException for an id that was not initialised there.
        _lineEffects = new List<AudioClip>();

        for( int i = 0; i < ids.Count; i++ )
        {
            _lineEffects.Add( GridSprites.Instance.GetPathSound( ids[ i ] ) );
        }
    }

    //play grow loop
    public void PlayGrowLoop(int id)
    {
        // CreateEffectList must have run first, since _lineEffects starts null. id is a position
        // in that list, not a package id.
        if( _lineEffects.Count == 0 )
        {
            return;
        }

        lineEffect.clip = _lineEffects[ id ];

        // Fades in to the effects volume over 0.4 s. FadeAudioIn sets _loopPlaying, which ends a
        // running FadeAudioOut before that fade can stop the source.
        _fadeIn = StartCoroutine(FadeAudioIn(lineEffect, EffectsVolume, 0.4f));
    }

    //stop grow loop
    public void StopGrowLoop()
    {
        // The handle is kept so StopAllSounds can cancel the fade.
        _fadeOut = StartCoroutine(FadeAudioOut(lineEffect, _fadeTime));
    }

    //clears the line effects
    public void ClearLineEffects()
    {
        if( _lineEffects.Count == 0 )
        {
            return;
        }
        _lineEffects = new List<AudioClip>();
    }

    //stop all sounds
    public void StopAllSounds()
    {
        //first stop any triggers
        if (_fadeIn != null)
        {
            // Only the most recently started fades are tracked. Cancelling them stops them from
            // later raising the volume or stopping the source. The music tracks are not stopped
            // here.
            StopCoroutine(_fadeIn);
        }
        if (_fadeOut != null)
        {
            StopCoroutine(_fadeOut);
        }
        lineEffect.Stop();

        for( int i = 0; i < effectSources.Count; i++ )
        {
            effectSources[ i ].Stop();
        }
    }

    //FADE IN FOR LOOP
    public IEnumerator FadeAudioIn(AudioSource source, float volume, float fadeTime = _fadeTime)
    {
        // The index grows by rate per second. With fadeTime 0.4 the rate is 2.5, so at 60 fps each
        // frame adds about 0.042 and the fade lasts about 24 frames. Mathf.Lerp clamps its t, so
        // overshooting 1 still lands exactly on volume.
        float index = 0;
        float rate = 1 / fadeTime;
        source.volume = 0;
        source.Play();
        _loopPlaying = true;
        while( index < 1)
        {
            index += Time.deltaTime * rate;
            source.volume = Mathf.Lerp( 0, volume, index );
            yield return null;
        }
    }

    //fade out for loop
    public IEnumerator FadeAudioOut(AudioSource source,  float fadeTime = _fadeTime)
    {
        // The loop ends early once FadeAudioIn sets _loopPlaying. In that case the final Stop is
        // skipped, so a restarted grow loop keeps playing.
        float startVolume = source.volume;
        float index = 0;
        float rate = 1 / fadeTime;
        source.volume = 0;
        _loopPlaying = false;

        while( index < 1 && !_loopPlaying)
        {
            index += Time.deltaTime * rate;
            source.volume = Mathf.Lerp( startVolume, 0, index );
            yield return null;
        }
        if( !_loopPlaying )
        {
            source.Stop();
        }
    }

    //FadeSongFunction
    public IEnumerator FadeMainTrack(AudioClip targetClip, float fadeTime, AudioClip secondMusic, float delay)
    {
        // WaitForSeconds waits in scaled game time.
        if(delay > 0)
        {
            yield return new WaitForSeconds(delay);
        }

        // The main track fades from its current volume. The secondary track fades from the effects
        // volume, and only when a new secondary clip is given.
        float startVolume = music.volume;
        float index = 0;
        float rate = 1 / fadeTime;
       
        //fade out old clip
        while(index < 1)
        {
            index += Time.deltaTime * rate;
            music.volume = Mathf.Lerp( startVolume, 0, index );
            if(secondMusic != null)
            {
                secondaryMusic.volume = Mathf.Lerp(EffectsVolume, 0, index);
            }
            yield return null;
        }

        // With no second clip the secondary source is stopped after the fade-out. A null target
        // clip stops the main track instead of swapping it.
        if (secondMusic != null)
        {
            secondaryMusic.clip = secondMusic;
            secondaryMusic.Play();
        }
        else
        {
            secondaryMusic.Stop();
        }
        

        if( targetClip != null )
        {
            music.clip = targetClip;
            music.Play();
        } else
        {
            music.Stop();
        }

        // The fade-in reuses the same rate, so a full change takes the delay plus twice fadeTime.
        // The main track rises to MusicVolume, which is 0 when music is muted.
        index = 0;

        while (index < 1)
        {
            index += Time.deltaTime * rate;
            music.volume = Mathf.Lerp(0, MusicVolume, index);
            if (secondMusic != null)
            {
                secondaryMusic.volume = Mathf.Lerp(0, EffectsVolume, index);
            }
            yield return null;
        }
    }

    /// <summary>
    /// Volume updates
    /// </summary>
    public void UpdateMusic()
    {
        music.volume = MusicVolume;
    }
    public void UpdateEffects()
    {
        // The secondary music track follows the effects volume, not the music volume.
        secondaryMusic.volume = EffectsVolume;
        lineEffect.volume = EffectsVolume;
        for (int i = 0; i < effectSources.Count; i++)
        {
            effectSources[i].volume = EffectsVolume;
        }

        if (VolumeUpdateEvent != null)
        {
            VolumeUpdateEvent(EffectsVolume);
        }
    }

    /// <summary>
    /// Volume Props
    /// </summary>
    private float _musicVolume;
    private float _effectsVolume;
    /// <summary>
    /// The stored volume is kept while muted, so unmuting restores it. The setter saves the raw
    /// value and reapplies the muted-aware result.
    /// </summary>
    public float MusicVolume
    {
        get { return (_musicMuted)? 0 : _musicVolume; }
        set
        {
            _musicVolume = value;
            PlayerPrefs.SetFloat(_PREF_MUSIC_VOLUME, value);
            UpdateMusic();
        }
    }

    public float EffectsVolume
    {
        get { return (_effectsMuted)? 0 : _effectsVolume; }
        set
        {
            _effectsVolume = value;
            PlayerPrefs.SetFloat(_PREF_EFFECTS_VOLUME, value);
            UpdateEffects();
        }
    }



    private bool _musicMuted;
    public bool MusicMuted
    {
        get { return _musicMuted; }
        set
        {
            // An unchanged value returns early, skipping the PlayerPrefs write and the volume
            // update.
            if (_musicMuted == value) { return; }
            
            _musicMuted = value;
            PlayerPrefs.SetInt(_PREF_MUSIC_MUTED, (value) ? 1 : 0);
            UpdateMusic();
        }
    }

    private bool _effectsMuted;
    public bool EffectsMuted
    {
        get { return _effectsMuted; }
        set
        {
            if (_effectsMuted == value) { return; }

            _effectsMuted = value;
            PlayerPrefs.SetInt(_PREF_EFFECTS_MUTED, (value) ? 1 : 0);
            UpdateEffects();
        }
    }

    /// <summary>
    /// game page element sounds
    /// </summary>
    #region GamePageElements 

    /// <summary>
    /// Totem
    /// </summary>
    public AudioSource totemSource;

    public void StartTotemSpin(float duration, float top, float mid, float low)
    {
        StartCoroutine(TotemSpin(duration, top, mid, low));
    }

    IEnumerator TotemSpin(float duration, float topT, float midT, float lowT)
    {
        // Example: with EffectsVolume 1 the target is 0.5 and the step is about 0.167, so the
        // three participant stops bring the loop from 1 down to 0.5. Pitch rises linearly from 1
        // to 2.5 over the duration.
        float startVolume = EffectsVolume;
        float targetVolume = EffectsVolume * .5f;
        float volumeStep = (startVolume - targetVolume) / 3;

        float startPitch = 1f;
        float targetPitch = 2.5f;

        bool top = false;
        bool mid = false;
        bool low = false;

        //setup source    
        totemSource.loop = true;
        totemSource.clip = Audio.GetClip("totemSpin");
        totemSource.pitch = startPitch;
        // The loop starts silent and jumps to startVolume once 0.5 s have elapsed.
        totemSource.volume = 0;
        totemSource.Play();

        //set the speed of the shifts
        float rate = 1 / duration;

        //touch for xtime then fade the  pitch and sound out
        float index = 0;
        index = 0;
        float currentTime = 0;
        bool volDelay = false;
        float stopSoundDelay = 0.2f;

        while (index < 1)
        {
            index += rate * Time.deltaTime;
            // currentTime is the elapsed seconds implied by the index, and it reaches duration on
            // the last frame.
            currentTime = Mathf.Lerp(0, duration, index);
            totemSource.pitch = Mathf.Lerp(startPitch, targetPitch, index);

            if(!volDelay && currentTime >= 0.5f)
            {
                totemSource.volume =  startVolume;
                volDelay = true;
            }

            //run check for participants
            if (topT - stopSoundDelay <= currentTime && top == false)
            {
                // The flag makes this block fire once. It fires 0.2 s before the given time, so a
                // top time of 1.0 triggers at 0.8 s, and times of 0.2 or less trigger on the first
                // frame.
                top = true;
                totemSource.volume -= volumeStep;
                PlaySound(Audio.GetClip("totemPartStop"));
            }
            if (midT - stopSoundDelay <= currentTime && mid == false)
            {
                mid = true;
                totemSource.volume -= volumeStep;
                PlaySound(Audio.GetClip("totemPartStop"));
            }
            if (lowT - stopSoundDelay <= currentTime && low == false)
            {
                low = true;
                totemSource.volume -= volumeStep;
                PlaySound(Audio.GetClip("totemPartStop"));
            }

            yield return null;
        }

        // After the loop only the clip is cleared. The loop flag set at the start remains.
        totemSource.clip = null;
    }

    /// <summary>
    /// Lever sounds
    /// </summary>
    public AudioSource leverPull;

    public void LeverPull(bool on)
    {
        // A lever source that is already playing is left alone, so repeated calls with true don't
        // restart it. Calling with false stops the source and clears its clip.
        if(on && !leverPull.isPlaying)
        {
            leverPull.clip = Audio.GetClip("leverPullLoop");
            leverPull.volume = EffectsVolume;
            leverPull.loop = true;
            leverPull.Play();
        } else if(!on)
        {
            leverPull.Stop();
            leverPull.clip = null;
        }
    }

    #endregion

    /// <summary>
    /// Global bestiary sounds
    /// </summary>
    public void PlayGoblinLaughSound()
    {
        // Random.Range with int arguments excludes the maximum, so the suffix is 0 or 1.
        PlaySound(Audio.GetClip("goblinLaughs" + Random.Range(0,2)));
    }

    public void PlayGoblinPainSound()
    {
        PlaySound(Audio.GetClip("goblinPain" + Random.Range(0, 2)));
    }

    public void PlayGoblinDefeatSound()
    {
        StartCoroutine(GoblinDefeat());
    }

    IEnumerator GoblinDefeat()
    {
        // The defeat sound plays one second after the call.
        yield return new WaitForSeconds(1f);
        PlaySound(Audio.GetClip("beatGoblin"));
    }

    public void PlayBestiaryUnlockSound()
    {
        // setUnmute records whether music was already muted before this sound.
        bool setUnmute = MusicMuted;
        if (!MusicMuted)
        {
            MusicMuted = true;
        }

        StartCoroutine(BestiaryUnlock(setUnmute));
    }

    IEnumerator BestiaryUnlock(bool setUnmute)
    {
        PlaySound(Audio.GetClip("animalAdded"));

        // Waits the clip length minus one second, so music is unmuted about a second before the
        // sound ends. It is unmuted only if it was not muted beforehand.
        yield return new WaitForSeconds(Audio.GetClip("animalAdded").length - 1f);

        
        if (!setUnmute)
        {
            MusicMuted = false;
        }
    }
}
