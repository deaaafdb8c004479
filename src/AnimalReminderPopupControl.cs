using UnityEngine;
using UnityEngine.UI;

public class AnimalReminderPopupControl : AnimatedPopupControl
{
    public const int AnimalAmount = 3;
    /// <summary>
    /// PlayerPrefs key counting how many reminders have been shown. It also serves as the index of
    /// the next animal sprite.
    /// </summary>
    private const string _PREF_ANIMAL_AMOUNT = "animalReminderToShow";

    [SerializeField]
    private Image _animal;
    [SerializeField]
    private Sprite[] _animals;
    [SerializeField]
    private GameObject[] _sparkles;

    public override void BeginPopup()
    {
        base.BeginPopup();
        // The key is missing on first run, so GetInt returns 0 and the first sprite shows.
        int amountSeen = PlayerPrefs.GetInt(_PREF_ANIMAL_AMOUNT);
        // Once every sprite has been shown the popup closes at once, without the close animation
        // that the opening one would block, and the counter is left unchanged.
        if (_animals == null || _animals.Length <= amountSeen)
        {
            ClosePostAnimation();
            return;
        }

        _animal.sprite = _animals[amountSeen];
        // Sparkles are optional per animal, so fewer sparkles than sprites is allowed.
        if (_sparkles.Length > amountSeen)
        {
            _sparkles[amountSeen].SetActive(true);
        }

        PlayerPrefs.SetInt(_PREF_ANIMAL_AMOUNT, amountSeen + 1);
    }

    /// <summary>
    /// The reminder appears only after five minutes of real time, with no other popup open, the
    /// bestiary never visited, and fewer than AnimalAmount shown.
    /// </summary>
    public static bool ShouldSpawn()
    {
        if (Time.realtimeSinceStartup < 300.0f)
        {
            return false;
        }

        if (UserInterface.System.PopupMachine.IsPopupActive)
        {
            return false;
        }

        if (UserInterface.System.BestiaryState.PreviouslyLoaded())
        {
            return false;
        }

        return PlayerPrefs.GetInt(_PREF_ANIMAL_AMOUNT) < AnimalAmount;
    }

    public void GoToStore()
    {
        // A tap during the open or close animation is dropped, as Close drops it.
        if (IsAnimating)
        {
            return;
        }

        // Fetch the popup before Close so its ReturnLocation can still be read.
        AnimalReminderPopup popup = GetPopup<AnimalReminderPopup>();

        Close();
        
        UserInterface.System.StateMachine.LoadNewState(new UserInterface.System.BestiaryState(popup.ReturnLocation));
    }
}
