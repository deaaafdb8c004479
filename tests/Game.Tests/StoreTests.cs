using System;
using System.IO;
using System.Reflection;
using ParseModule;
using Purchasing;
using UnityEngine;
using UserInterface;
using UserInterface.ProductSlide;
using UserInterface.Store;
using UserInterface.System;
using Xunit;

using Object = UnityEngine.Object;

/// <summary>
/// The store popup lists its products as slides; a slide's buy button pays from the wallet, or
/// through the biller, which answers unpaid.
/// </summary>
public class StoreTests
{
    private static void Fresh()
    {
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "StoreTests_" + Guid.NewGuid().ToString("N"));
        EngineLoop.Reset();
        // A fresh start of the program, up to the splash screen: the launch logs in and sets up
        // the products and the biller.
        PathMediator._allAnimals.Clear();
        new GameObject("Reachability", typeof(Reachability), typeof(DontDestroyOnLoad));
        Object.Instantiate(Resources.Load<GameObject>("AudioPool"));
        StateMachine.State = new FirstLoadState();
        for (int frame = 0; frame < 300 && !(StateMachine.State is SplashState); frame++)
        {
            EngineLoop.Step();
        }
        EngineLoop.RunSeconds(1);
    }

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
        ProductSlideData data = (ProductSlideData)typeof(ProductSlideControl).GetField("_data", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(slide);
        return data.product;
    }

    [Fact]
    public void HintPackBoughtWithGoldAddsHintsAndTakesTheGold()
    {
        Fresh();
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
    public void PurchaseWithTooLittleGoldIsRefusedAndChangesNothing()
    {
        Fresh();
        ProductSlideControl slide = FirstSlide(() => StorePopup.SpawnHintStore(true), Currency.Acorn);
        WalletController.Currency = SlideProduct(slide).Price(Currency.Acorn) - 1;
        int gold = WalletController.Currency;
        int hints = GameStateController.GameState.Hints;

        slide.Purchase();
        EngineLoop.RunSeconds(1);

        Assert.Equal(hints, GameStateController.GameState.Hints);
        Assert.Equal(gold, WalletController.Currency);
        Assert.Null(Object.FindObjectOfType<PurchaseSuccessPopupControl>());
    }

    [Fact]
    public void MoneyPurchaseStaysUnpaid()
    {
        Fresh();
        WalletController.Currency = 0;
        ProductSlideControl slide = FirstSlide(() => StorePopup.SpawnGoldStore(true), Currency.Money);

        slide.Purchase();
        EngineLoop.RunSeconds(1);

        Assert.Equal(0, WalletController.Currency);
        Assert.Null(Object.FindObjectOfType<StoreSuccessPopupControl>());
    }
}
