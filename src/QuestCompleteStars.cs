/*
 * Drives a star reveal. ShowStars stops any reveal still running, sets the animator's star count
 * clamped to 0–3, and starts a coroutine that turns on wood and star particles one star at a time,
 * with an optional sound for each star. The running coroutine is kept in a field so a later call
 * can stop exactly that instance before starting another. Empty reuses the same path with zero
 * stars.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Animates and manages the quest complete star reveal.
/// </summary>
public class QuestCompleteStars : MonoBehaviour
{
    private const int _MIN_STARS = 0;
    private const int _MAX_STARS = 3;

    private const string _ANIMATOR_TAG = "Stars";

    private const float _START_DELAY = 0.2f;
    private const float _ENTRY = 0.05f;
    private const float _SPACING_DELAY = 0.2f;

    // Inspector Fields
    [SerializeField]
    private Animator _starAnimator;
    [SerializeField]
    private GameObject[] _woodParticles;
    [SerializeField]
    private GameObject[] _starParticles;

    // Private Fields
    private IEnumerator _playingAnimation;

    /// <summary>
    /// Plays the star reveal animation.
    /// </summary>
    /// <param name="amount">The amount of stars to show.</param>
    public void ShowStars(int amount, bool playSound = true)
    {
        if (_starAnimator == null)
        {
            Debug.LogError("No animator attached to star display!");
            return;
        }

        // StopCoroutine needs the same IEnumerator instance that was started, which is why it is
        // stored; without this step two reveals could interleave their particle activation.
        if (_playingAnimation != null)
        {
            StopCoroutine(_playingAnimation);
            _playingAnimation = null;
        }

        // For example, 5 becomes 3 and -1 becomes 0. Only the animator gets the clamped value,
        // while the coroutine loops over amount and relies on its array length checks.
        int clippedAmount = Mathf.Clamp(amount, _MIN_STARS, _MAX_STARS);

        _starAnimator.SetInteger(_ANIMATOR_TAG, clippedAmount);
        _playingAnimation = PlayAnimation(amount, playSound);
        StartCoroutine(_playingAnimation);
    }

    /// <summary>
    /// Empties the star reveal animation.
    /// </summary>
    public void Empty()
    {
        // With zero stars the loop runs no iterations, so no sound plays even though playSound
        // defaults to true.
        ShowStars(0);
    }

    #region Private Methods
    private IEnumerator PlayAnimation(int amount, bool playSound)
    {
        // A reveal waits 0.2s, then 0.2s per star (0.05s between the wood and star particle, 0.15s
        // after), so three stars finish after about 0.8s.
        yield return new WaitForSeconds(_START_DELAY);

        for (int i = 0; i < amount; i++)
        {
            if (playSound)
            {
                PlayStarSound(i);
            }

            if (i < _woodParticles.Length)
            {
                _woodParticles[i].SetActive(true);
            }
            yield return new WaitForSeconds(_ENTRY);
            if (i < _starParticles.Length)
            {
                _starParticles[i].SetActive(true);
            }
            yield return new WaitForSeconds(0.15f);
        }

        yield return null;
    }

    private void PlayStarSound(int index)
    {
        if (AudioPool.Instance != null)
        {
            // Indexes 0 and 1 get their own clips; every later index shares the third clip.
            switch (index)
            {
                case 0:
                    AudioPool.Instance.PlaySound(Audio.GetClip("star1"));
                    break;

                case 1:
                    AudioPool.Instance.PlaySound(Audio.GetClip("star2"));
                    break;

                default:
                    AudioPool.Instance.PlaySound(Audio.GetClip("star3"));
                    break;
            }
        }
        else
        {
            Debug.Log(string.Format("Testing with no audio pool, in game it would play star sound {0} here!", index));
        }
    }
    #endregion
}
