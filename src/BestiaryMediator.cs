using Purchasing;
using UnityEngine;
using UserInterface.System;

/// <summary>
/// Keeps, on the device, which bestiary pages have been announced and which owned animals have
/// been looked at.
/// </summary>
public static class BestiaryMediator
{
    /// <summary>
    /// Star requirement of the last page announced with an unlock popup.
    /// </summary>
    private const string _PREF_ANNOUNCED_STARS = "BestiaryAnnouncedStars";
    private const string _PREF_ANIMAL_SEEN = "BestiaryAnimalSeen_";

    /// <summary>
    /// Shows the unlock popup for the lowest page that the star total has opened and that has not
    /// been announced yet. One page per call; pages open from the start are never announced.
    /// </summary>
    public static void PopupNextUnlock()
    {
        int announced = PlayerPrefs.GetInt(_PREF_ANNOUNCED_STARS, 0);
        BestiaryEntry next = null;

        for (int i = 0; i < BestiaryData.GetCategoryCount(); i++)
        {
            for (int j = 0; j < BestiaryData.GetEntryCount(i); j++)
            {
                BestiaryEntry entry = BestiaryData.GetEntry(i, j);
                if (entry.starRequirement <= announced || !entry.IsUnlocked)
                {
                    continue;
                }
                if (next == null || entry.starRequirement < next.starRequirement)
                {
                    next = entry;
                }
            }
        }

        if (next == null)
        {
            return;
        }

        PlayerPrefs.SetInt(_PREF_ANNOUNCED_STARS, next.starRequirement);
        PopupMachine.Spawn(new UnlockPopup(next));
    }

    /// <summary>
    /// An owned animal is new until its page has been looked at.
    /// </summary>
    public static bool ShowAnimalNotification(AnimalProduct animal)
    {
        return animal.IsConsumed() && PlayerPrefs.GetInt(_PREF_ANIMAL_SEEN + animal.UniqueId, 0) == 0;
    }

    public static void SetAnimalSeen(int uniqueId, bool seen)
    {
        PlayerPrefs.SetInt(_PREF_ANIMAL_SEEN + uniqueId, seen ? 1 : 0);
    }
}
