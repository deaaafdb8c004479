/*
 * Hint booster priced at 6 gold. Buy adds the given amount, default 1, to the player's Hint goods,
 * and Consume removes one before showing a hint.
 */
using ParseModule;

/// <summary>
///     Booster class for Hints.
/// </summary>
public class BoosterHints : IBooster {
    public int Id { get; set; }
    public string Name { get; set; }

    public int GoldCost {
        get { return 6; }
    }

    public BoosterHints() {
        Init();
    }

    public void Init() {
        // Init runs from the constructor, so every new instance starts with Id 2 and the name
        // hint.
        Id   = 2;
        Name = "hint";
    }

    public void Consume() {
        GameStateController.UpdateVirtualGoods(GameStateController.VirtualGoodType.Hint, -1);

        HintVendor.ShowHint();
    }

    public void Buy(int amount = 1) {
        GameStateController.UpdateVirtualGoods(GameStateController.VirtualGoodType.Hint, amount);
    }
}
