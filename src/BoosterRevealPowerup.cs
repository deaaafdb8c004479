/*
 * Booster priced at 3 gold for the RevealLocation goods. Buy adds the given amount, default 1, and
 * Consume subtracts one and then asks the Pickups instance to reveal where the pickup is on the
 * map.
 */
using ParseModule;

/// <summary>
///     Booster class for revealing the location of the power-up on the map.
/// </summary>
public class BoosterRevealPowerup : IBooster {
    public int Id { get; set; }
    public string Name { get; set; }

    public int GoldCost {
        get { return 3; }
    }

    public BoosterRevealPowerup() {
        Init();
    }

    public void Init() {
        Id   = 0;
        Name = "reveal booster";
    }

    public void Consume() {
        GameStateController.UpdateVirtualGoods(GameStateController.VirtualGoodType.RevealLocation, -1);

        Pickups.Instance.RevealPickupLocation();
    }

    public void Buy(int amount = 1) {
        GameStateController.UpdateVirtualGoods(GameStateController.VirtualGoodType.RevealLocation, amount);
    }
}
