/// <summary>
/// A booster the player holds a count of (hints, reveal pickup): Buy adds to the count, Consume
/// spends one and applies it.
/// </summary>
public interface IBooster
{
	int Id { get; set; }
	string Name { get; set; }
	int GoldCost { get; }
	void Init();
	void Consume();
	void Buy(int amount = 1);
}
