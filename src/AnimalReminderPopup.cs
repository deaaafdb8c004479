/*
 * Popup that loads the AnimalReminderPopup UI and records which bestiary origin a later visit
 * should return to.
 */
using UnityEngine;
using UnityEngine.UI;
using UserInterface.System;

public class AnimalReminderPopup : Popup
{
    public AnimalReminderPopup(BestiaryState.FromState returnLocation)
    {
        ReturnLocation = returnLocation;
    }

    public BestiaryState.FromState ReturnLocation { get; private set; }

    protected override string UiToLoad
    {
        get { return "AnimalReminderPopup"; }
    }
}
