/// <summary>
/// One totem prize: what it is and the player's count of it before and after it was given.
/// </summary>
public class TotemRewardPacket
{
    /// <summary>
    /// The order matches the reward icons of the success popup.
    /// </summary>
    public enum Type
    {
        Life,
        Hint,
        Booster,
        Spin
    }

    public Type type;
    public int from;
    public int to;

    public TotemRewardPacket(Type type, int from, int to)
    {
        this.type = type;
        this.from = from;
        this.to = to;
    }
}
