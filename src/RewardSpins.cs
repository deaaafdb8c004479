/// <summary>
/// Gives spin tokens won as a prize and tells the spin counters.
/// </summary>
public static class RewardSpins
{
    public static event System.Action<int> SpinsUpdatedEvent;

    public static void Give(int amount)
    {
        ParseModule.GameStateController.GameState.SpinTokens += amount;

        if (SpinsUpdatedEvent != null)
        {
            SpinsUpdatedEvent(ParseModule.GameStateController.GameState.SpinTokens);
        }
    }
}
