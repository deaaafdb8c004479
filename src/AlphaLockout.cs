using UnityEngine;

/// <summary>
/// Counts failures in a static field, so the count is shared across all instances and scenes. It
/// resets only through ResetFail.
/// </summary>
public class AlphaLockout : MonoBehaviour
{
    private static int failCount = 0;
    private const string _ALPHA_HINT_TUTORIAL_PREF = "AlphaHintTutorialGiven";

    [SerializeField]
    private bool _inverse;


    private void Start()
    {
        gameObject.SetActive(!_inverse);
    }

    /// <summary>
    /// Increase the amount of times fail has been hit.
    /// </summary>
    public static void IncreaseFail()
    {
        // Every failure from the third onward grants one hint, not just the third.
        failCount++;

        if (HasFailedEnough)
        {
            Boosters.BuyBooster(new BoosterHints(), 1);

            if (!PlayerPrefs.HasKey(_ALPHA_HINT_TUTORIAL_PREF))
            {
                PlayerPrefs.SetInt(_ALPHA_HINT_TUTORIAL_PREF, 1);
            }
        }
    }

    /// <summary>
    /// Moves the tutorial flag from 1, meaning granted, to 2. Any other state is left as it is.
    /// </summary>
    public static void TestHintTutorial()
    {
        if (!PlayerPrefs.HasKey(_ALPHA_HINT_TUTORIAL_PREF))
        {
            return;
        }

        if (PlayerPrefs.GetInt(_ALPHA_HINT_TUTORIAL_PREF) != 1)
        {
            return;
        }

        PlayerPrefs.SetInt(_ALPHA_HINT_TUTORIAL_PREF, 2);
    }
    /// <summary>
    /// Have we got close enough to getting it correct.
    /// </summary>
    public static bool HasFailedEnough
    {
        get 
        { 
            return failCount >= 3;
        }
    }

    /// <summary>
    /// Reset the fail count
    /// </summary>
    public static void ResetFail()
    {
        failCount = 0;
    }
}
