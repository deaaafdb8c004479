/// <summary>
/// A booster the player holds a count of (hints, reveal pickup): Buy adds to the count, Consume
/// spends one and applies it.
/// </summary>
public interface IBooster
{
    void Consume();
    void Buy(int amount = 1);
}
