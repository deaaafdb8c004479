using ParseModule;
using UnityEngine;

public static class LegendStorage {
    /// <summary>
    /// Stored on the device only, separate from the server game state.
    /// </summary>
    private const string _LEGEND_SEEN_PREF = "LegendAnimalsSeen";

    public delegate void LegendSeenChange(int amount, int introduced);
    /// <summary>
    /// Delegate that gets fired when the amount of legend animals seen greater than or less than what is introduced.
    /// </summary>
    public static event LegendSeenChange SeenChangeEvent;

    /// <summary>
    /// The amount of legend animals that the user has seen. Should be equal to GameState's introduced animals.
    /// </summary>
    public static int Seen {
        get {
            return PlayerPrefs.GetInt(_LEGEND_SEEN_PREF, 0);
        }
        set {
            // Every write also raises the event, even when the value has not changed.
            PlayerPrefs.SetInt(_LEGEND_SEEN_PREF, value);

            TriggerSeen(value);
        }
    }

    public static void TriggerSeen() {
        TriggerSeen(Seen);
    }

    public static void TriggerSeen(int amount) {
        //trigger the seen change event
        if (SeenChangeEvent != null) {
            SeenChangeEvent(
                amount, 
                GameStateController.GameState.IntroducedAnimals
                    );
        }
    }

    /// <summary>
    /// True when the game state has introduced animals the player has not yet viewed.
    /// </summary>
    public static bool IsSeenLower() {
        return Seen < GameStateController.GameState.IntroducedAnimals;
    }

    public static void UpdateSeen() {
        Seen = GameStateController.GameState.IntroducedAnimals;
    }
}
