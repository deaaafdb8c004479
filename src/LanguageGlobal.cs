/*
 * Maps between fixed integer language ids and I2 Localization language names, sets the current
 * language and raises LanguageUpdatedEvent with the new id. Change(int) turns an id into a name
 * and calls Change(string), GetCurrentId does the reverse, and AutoDetect picks an id from the
 * device language once, recording that in PlayerPrefs so later unforced calls leave the player's
 * choice alone.
 */
using System.Collections.Generic;
using UnityEngine;

public static class LanguageGlobal
{
    #region Code Behind

    #region Constant Declares

    // I : integers, S : strings
    public const int ENGLISH_I = 0;
    /// <summary>
    /// GetCurrentId compares the manager's current name against these strings exactly, so any name
    /// that differs even slightly is reported as English (0).
    /// </summary>
    public const string ENGLISH_S = "English";

    public const int SPANISH_I = 1;
    public const string SPANISH_S = "Spanish";

    public const int ITALIAN_I = 2;
    public const string ITALIAN_S = "Italian";

    public const int GERMAN_I = 3;
    public const string GERMAN_S = "German";

    public const int FRENCH_I = 4;
    public const string FRENCH_S = "French";

    public const int CHINESE_I = 5;
    public const string CHINESE_S = "Chinese";

    public const int JAPANESE_I = 6;
    public const string JAPANESE_S = "Japanese";

    public const int KOREAN_I = 7;
    public const string KOREAN_S = "Korean";

    public const int RUSSIAN_I = 8;
    public const string RUSSIAN_S = "Russian";

    public const int PORTUGUESE_I = 9;
    public const string PORTUGUESE_S = "Portuguese";

    public const int CHINESETRADITIONAL_I = 10;
    public const string CHINESETRADITIONAL_S = "Chinese Traditional";

    public const int INDONESIAN_I = 11;
    public const string INDONESIAN_S = "Indonesian";
    #endregion


    #region Prefs/Data
    /// <summary>
    /// AutoDetect checks only whether this key exists, not its value.
    /// </summary>
    private const string _PPREF_DETECTED = "ppLanguageAutoDetected";
    private static Dictionary<string, int> bnl = null;
    #endregion
    #endregion

    #region Events
    public delegate void LanguageUpdate(int languageId);
    /// <summary>
    /// Listeners receive the id as read back by GetCurrentId after each Change.
    /// </summary>
    public static event LanguageUpdate LanguageUpdatedEvent;
    private static void OnLanguageUpdatedEvent(int languageid)
    {
        // The null check skips raising the event when nobody has subscribed, where invoking it
        // would throw.
        if (LanguageUpdatedEvent != null)
        {
            LanguageUpdatedEvent(languageid);
        }
    }
    #endregion

    #region Interactions
    /// <summary>
    /// Any id outside 0 to 11, such as -1 or 12, falls to English.
    /// </summary>
    public static void Change(int index)
    {
        switch (index)
        {
            case ENGLISH_I:
                Change(ENGLISH_S);
                break;
            case SPANISH_I:
                Change(SPANISH_S);
                break;
            case ITALIAN_I:
                Change(ITALIAN_S);
                break;
            case GERMAN_I:
                Change(GERMAN_S);
                break;
            case FRENCH_I:
                Change(FRENCH_S);
                break;
            case CHINESE_I:
                Change(CHINESE_S);
                break;
            case JAPANESE_I:
                Change(JAPANESE_S);
                break;
            case KOREAN_I:
                Change(KOREAN_S);
                break;
            case RUSSIAN_I:
                Change(RUSSIAN_S);
                break;
            case PORTUGUESE_I:
                Change(PORTUGUESE_S);
                break;
            case CHINESETRADITIONAL_I:
                Change(CHINESETRADITIONAL_S);
                break;
            case INDONESIAN_I:
                Change(INDONESIAN_S);
                break;
            default:
                Change(ENGLISH_S);
                break;
        }
    }
    public static void Change(string newLanguage)
    {
        I2.Loc.LocalizationManager.GetAllLanguages();
        I2.Loc.LocalizationManager.CurrentLanguage = newLanguage;
        // The id is read back from the manager after the assignment rather than derived from
        // newLanguage, so listeners get whatever the manager now reports, mapped through
        // GetCurrentId.
        OnLanguageUpdatedEvent(GetCurrentId());
    }
    public static int GetCurrentId()
    {
        I2.Loc.LocalizationManager.GetAllLanguages();
        string current = I2.Loc.LocalizationManager.CurrentLanguage;
        // Case order differs from id order but each name maps to its own id; unmatched names,
        // including null, give English (0).
        switch (current)
        {
            case ENGLISH_S:
                return ENGLISH_I;
            case FRENCH_S:
                return FRENCH_I;
            case SPANISH_S:
                return SPANISH_I;
            case GERMAN_S:
                return GERMAN_I;
            case ITALIAN_S:
                return ITALIAN_I;
            case CHINESE_S:
                return CHINESE_I;
            case JAPANESE_S:
                return JAPANESE_I;
            case KOREAN_S:
                return KOREAN_I;
            case RUSSIAN_S:
                return RUSSIAN_I;
            case PORTUGUESE_S:
                return PORTUGUESE_I;
            case CHINESETRADITIONAL_S:
                return CHINESETRADITIONAL_I;
            case INDONESIAN_S:
                return INDONESIAN_I;
            default:
                return ENGLISH_I;
        }
    }
    /// <summary>
    /// With forceChange false, detection runs only until the key is first written; true reruns it
    /// and overwrites any language the player chose.
    /// </summary>
    public static void AutoDetect(bool forceChange = false)
    {
        // don't switch back if they have changed it
        if (!forceChange && PlayerPrefs.HasKey(_PPREF_DETECTED))
        {
            return;
        }

        switch (Application.systemLanguage)
        {
            case SystemLanguage.English:
                Change(ENGLISH_I);
                break;
            case SystemLanguage.French:
                Change(FRENCH_I);
                break;
            case SystemLanguage.Spanish:
                Change(SPANISH_I);
                break;
            case SystemLanguage.German:
                Change(GERMAN_I);
                break;
            case SystemLanguage.Italian:
                Change(ITALIAN_I);
                break;
            // ChineseTraditional maps to id 10, while ChineseSimplified and the generic Chinese
            // both map to id 5.
            case SystemLanguage.ChineseTraditional:
                Change(CHINESETRADITIONAL_I);
                break;
            case SystemLanguage.ChineseSimplified:
            case SystemLanguage.Chinese:
                Change(CHINESE_I);
                break;
            case SystemLanguage.Japanese:
                Change(JAPANESE_I);
                break;
            case SystemLanguage.Korean:
                Change(KOREAN_I);
                break;
            case SystemLanguage.Russian:
                Change(RUSSIAN_I);
                break;
            case SystemLanguage.Portuguese:
                Change(PORTUGUESE_I);
                break;
            case SystemLanguage.Indonesian:
                Change(INDONESIAN_I);
                break;
            // Unlisted device languages, for example Dutch, fall back to English.
            default:
                Change(ENGLISH_I);
                break;
        }
        // Written after every detection, including the English fallback, so the next unforced call
        // returns early.
        PlayerPrefs.SetInt(_PPREF_DETECTED, 1);
    }
    #endregion
}
