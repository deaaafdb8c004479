using Purchasing;
using UserInterface.ProductSlide;
using UserInterface.Store;

/// <summary>
/// The store popup lists its products as slides; a slide's buy button pays from the wallet, or
/// through the biller, which answers unpaid.
/// </summary>
public class StoreTests
{
    /// <summary>
    /// The first slide of the store opened that sells in the currency, once its popup shows.
    /// </summary>
    private static ProductSlideControl FirstSlide(Action open, Currency currency)
    {
        open();
        EngineLoop.RunSeconds(1);
        Assert.NotNull(Object.FindObjectOfType<StorePopupControl>());
        return Array.Find(Object.FindObjectsOfType<ProductSlideControl>(), s => SlideProduct(s).GetDefaultCurrency() == currency);
    }

    private static Product SlideProduct(ProductSlideControl slide)
    {
        return Scene.Get<ProductSlideData>(slide, "_data").product;
    }

    [Fact]
    public void HintPackBoughtWithGoldAddsHintsAndTakesTheGold()
    {
        Scene.Fresh();
        Scene.Launch();
        WalletController.Currency = 500;
        int hints = GameStateController.GameState.Hints;
        ProductSlideControl slide = FirstSlide(() => StorePopup.SpawnHintStore(true), Currency.Acorn);
        ConsumableProduct product = (ConsumableProduct)SlideProduct(slide);

        slide.Purchase();
        EngineLoop.RunSeconds(1);

        Assert.Equal("hint", product.Unit);
        Assert.Equal(hints + product.Amount, GameStateController.GameState.Hints);
        Assert.Equal(500 - product.Price(Currency.Acorn), WalletController.Currency);
        Assert.NotNull(Object.FindObjectOfType<PurchaseSuccessPopupControl>());
    }

    [Fact]
    public void MoneyPurchaseStaysUnpaid()
    {
        Scene.Fresh();
        Scene.Launch();
        WalletController.Currency = 0;
        ProductSlideControl slide = FirstSlide(() => StorePopup.SpawnGoldStore(true), Currency.Money);

        slide.Purchase();
        EngineLoop.RunSeconds(1);

        Assert.Equal(0, WalletController.Currency);
        Assert.Null(Object.FindObjectOfType<StoreSuccessPopupControl>());
    }
}
