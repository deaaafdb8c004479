using ParseModule;
using UnityEngine;

/// <summary>
///     Static class which will manage all boosters.
///     This code uses what I would describe as the "Static Event Broadcaster Pattern".
///     Essentially, it's an implementation similar to a Singleton that is not a singleton.
/// </summary>
public static class Boosters {

    /// <summary>
    /// Both counts are read from the local user's game state at the moment the event is raised.
    /// </summary>
    public delegate void BoosterUpdate(int reveals, int hints);
    /// <summary>
    /// Event that is thrown when a booster is updated. 
    /// This uses a lambda and is nullable, so be sure to add event handlers for 
    /// this using += and remove them using -=
    /// </summary>
    public static event BoosterUpdate BoosterUpdateEvent;

    /// <summary>
    ///  Buys x of the booster specified. Always returns true.
    /// </summary>
    public static bool BuyBooster(IBooster booster, int quantity) {
        // The booster updates the stored count itself. This class only tells listeners to refresh
        // afterwards.
        booster.Buy(quantity);

        //call update to the text
        UpdateText();

        // Nothing is checked before the count is raised, so callers must handle any gold cost
        // before calling.
        return true;
    }

    /// <summary>
    ///     Uses a specific booster
    /// </summary>
    public static void ConsumeBooster(IBooster booster) {
        // There is no check that a booster is left, so the count can go below zero.
        booster.Consume();

        UpdateText();
    }

    /// <summary>
    /// Updates BoosterUpdate event
    /// </summary>
    private static void UpdateText() {
        // Skipped when no handlers are attached, since invoking a null event would throw.
        if (BoosterUpdateEvent != null) {
            BoosterUpdateEvent(
                ParseModule.UserController.LocalUser.GameState.RevealLocationBooster, 
                ParseModule.UserController.LocalUser.GameState.Hints
                    );
        }
    }
}
