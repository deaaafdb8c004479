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
    public void HintPackBoughtWithGoldAtTheDaysPriceAddsHintsAndTakesTheGold()
    {
        Scene.Fresh();
        Scene.Launch();
        WalletController.Currency = 500;
        int hints = GameStateController.GameState.Hints;
        // The data sets today's discount on the first hint pack.
        ProductList.AllProducts["rennenia.acorn.hints3"].dailyDiscounts = new Dictionary<DayOfWeek, int> { { DateTime.Now.DayOfWeek, 40 } };
        ProductSlideControl slide = FirstSlide(() => StorePopup.SpawnHintStore(true), Currency.Acorn);
        ConsumableProduct product = (ConsumableProduct)SlideProduct(slide);
        Text gold = Object.FindObjectOfType<StorePopupControl>().GetComponentInChildren<GoldDisplay>()._goldLabel;
        Assert.Equal("500", gold.text);
        Assert.Equal("30", Scene.Get<Text>(slide, "_priceText").text);

        slide.Purchase();
        EngineLoop.RunSeconds(1);

        Assert.Equal("hint", product.Unit);
        Assert.Equal(hints + product.Amount, GameStateController.GameState.Hints);
        Assert.Equal(470, WalletController.Currency);
        Assert.Equal("470", gold.text);
        Assert.NotNull(Object.FindObjectOfType<PurchaseSuccessPopupControl>());
    }

    [Fact]
    public void AMoneyPurchaseAnsweredUnpaidFailsAndAppliesNothing()
    {
        Scene.Fresh();
        Scene.Launch();
        WalletController.Currency = 0;
        PurchaseResult? result = null;

        Store.Purchase(ProductList.AllProducts["rennenia.fiat.acorns100"], (answer, receipt) => result = answer);

        Assert.Equal(PurchaseResult.Failed, result);
        Assert.Equal(0, WalletController.Currency);
    }

    [Fact]
    public void TheAnimalStoresIntroRunsItsCallbackOnceAsItCloses()
    {
        Scene.Fresh();
        int calls = 0;
        PopupMachine.Spawn(new AnimalStoreIntroPopup(() => calls++), true);
        AnimalStoreIntroPopupControl intro = Object.FindObjectOfType<AnimalStoreIntroPopupControl>();

        // A tap while it opens is ignored.
        intro.ButtonOkay();
        EngineLoop.RunSeconds(1);
        Assert.Equal(0, calls);

        // A quick second tap while it closes is ignored too.
        intro.ButtonOkay();
        intro.ButtonClose();
        EngineLoop.RunSeconds(1);
        Assert.Equal(1, calls);
        Assert.True(intro == null);
    }
}
