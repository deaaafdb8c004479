using UnityEngine;
using UserInterface;
using UserInterface.System;

/// <summary>
/// Handles the user events for the animated state. Calls on the back end to play whatever Unity animation is desired.
/// </summary>
public class StoryControl : UiControl 
{
    [SerializeField]
    [Tooltip("Animator of the unity2D animation.")]
    private Animator _mainAnimation;
    [SerializeField]
    [Tooltip("Displayed text to skip the the animation.")]
    private GameObject _skipText;
    [SerializeField]
    [Tooltip("Amount of animation to wait before the player needs to double tap to skip.")]
    private float _skipTime;
    /// <summary>
    /// Has the intro stopped playing?
    /// </summary>
    private bool _ended;
    /// <summary>
    /// How much time has passed on track.
    /// </summary>
    private float _skipTicker;
    /// <summary>
    /// Sound source for tracked audio clip.
    /// </summary>
    private AudioSource _soundSource;
    /// <summary>
    /// Performs startup needs.
    /// </summary>
    private void Start()
    {
        if (FirstPlayAnalytics.IsFirstPlay())
        {
            AnalyticsEventHandler.firstPlay.FireEvent("Story Started");
        }

        _skipText.SetActive(false);
        // The intro music fades in from silence.
        AudioPool.Instance.ForceNewMusicTrack(Audio.GetClip("introMusic"), null, 0.5f);
        _soundSource = AudioPool.Instance.PlaySound(Audio.GetClip("introSFX"));
        _skipTicker = 0.0f;
    }
    /// <summary>
    /// Called by the player to skip the animation (hopefully).
    /// </summary>
    public void Skip()
    {
        if (_ended)
        {
            return;
        }

        // Requires two inputs to skip a part of the animation. Prevents insta skips.
        if (!_skipText.activeSelf)
        {
            _skipText.SetActive(true);
            _skipTicker = 0;
            return;
        }
        Debug.Log("Story skipped by user!");
        ExitScene();
    }
    /// <summary>
    /// Updates each frame to check if the animation has reached its end.
    /// </summary>
    private void Update()
    {
        if (_ended)
        {
            return;
        }

        // Countdown to hide the skip option text.
        if (_skipText.activeSelf)
        {
            _skipTicker += Time.deltaTime;

            if (_skipTicker > _skipTime)
            {
                _skipText.SetActive(false);
                _skipTicker = 0;
            }
        }

        // Check if animation has reached its end. For animation to run off the rail, it must reach this state in the state machine.
        if (_mainAnimation.GetCurrentAnimatorStateInfo(0).IsName("StoryOff"))
        {
            ExitScene();
        }
    }
    /// <summary>
    /// Stops the intro audio and asks the player to confirm leaving the story.
    /// </summary>
    private void ExitScene()
    {
        _soundSource.Stop();
        _soundSource.clip = null;
        // Set before the popup opens, so later frames and taps do nothing and ExitScene runs only
        // once.
        _ended = true;
        StoryState story = StateMachine.State as StoryState;

        // Outside a StoryState the audio stops but no popup opens, leaving the scene ended with
        // nowhere to go.
        if (story == null)
        {
            return;
        }

        PopupMachine.Spawn(new IntroExitPopup(story.CallCallback), true);
    }
}
