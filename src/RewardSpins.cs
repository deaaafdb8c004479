/// <summary>
/// Gives spin tokens won as a prize and tells the spin counters.
/// </summary>
public static class RewardSpins
{
    public delegate void SpinsUpdated(int spins);
    public static event SpinsUpdated SpinsUpdatedEvent;

    public static void Give(int amount)
    {
        ParseModule.GameStateController.GameState.SpinTokens += amount;

        if (SpinsUpdatedEvent != null)
        {
            SpinsUpdatedEvent(ParseModule.GameStateController.GameState.SpinTokens);
        }
    }
}
