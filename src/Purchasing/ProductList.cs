using System.Collections.Generic;
using Purchasing;

/// <summary>
/// Every product the game sells, by id, and the lists that the store, the bestiary and quickplay
/// read.
/// </summary>
public static class ProductList
{
    private static Dictionary<string, Product> _allProducts = new Dictionary<string, Product>();
    private static List<AnimalProduct> _animalProducts = new List<AnimalProduct>();
    private static List<QuickPlayPackProduct> _quickPlayProducts = new List<QuickPlayPackProduct>();
    private static List<GroupedProduct> _deals = new List<GroupedProduct>();
    private static List<Product> _definitions = new List<Product>();
    private static List<Product> _acornStoreProducts = new List<Product>();

    public static Dictionary<string, Product> AllProducts { get { return _allProducts; } }

    public static List<AnimalProduct> AnimalProducts { get { return _animalProducts; } }

    public static List<QuickPlayPackProduct> AllQuickPlayProducts { get { return _quickPlayProducts; } }

    /// <summary>
    /// The products sold for money, handed to the biller.
    /// </summary>
    public static List<Product> Definitions { get { return _definitions; } }

    /// <summary>
    /// The acorn products that the gold store lists, set by CheckForCorrectAcornStore.
    /// </summary>
    public static List<Product> AcornStoreProducts { get { return _acornStoreProducts; } }

    public static void SetProducts(List<QuickPlayPackProduct> durable, List<ConsumableProduct> consumable, List<GroupedProduct> composite, List<AnimalProduct> animal)
    {
        _allProducts = new Dictionary<string, Product>();
        _quickPlayProducts = new List<QuickPlayPackProduct>(durable);
        _deals = new List<GroupedProduct>(composite);
        _animalProducts = new List<AnimalProduct>(animal);
        _definitions = new List<Product>();

        List<Product> all = new List<Product>();
        all.AddRange(durable);
        all.AddRange(consumable);
        all.AddRange(composite);
        all.AddRange(animal);
        for (int i = 0; i < all.Count; i++)
        {
            _allProducts[all[i].id] = all[i];
            if (all[i].IsPurchasable(Currency.Money))
            {
                _definitions.Add(all[i]);
            }
        }
        CheckForCorrectAcornStore();
    }

    /// <summary>
    /// Prices come from the biller by store id.
    /// </summary>
    public static void AssignPrices(Dictionary<string, string> prices)
    {
        for (int i = 0; i < _definitions.Count; i++)
        {
            string price;
            if (prices.TryGetValue(_definitions[i].storeId, out price))
            {
                _definitions[i].SetPrice(price);
            }
        }
    }

    /// <summary>
    /// The gold store sells acorns; those sold for money are only listed while the biller is
    /// ready to take payments.
    /// </summary>
    public static void CheckForCorrectAcornStore()
    {
        _acornStoreProducts = new List<Product>();
        bool billerReady = Biller.State == BillerState.Ready;
        foreach (Product product in _allProducts.Values)
        {
            ConsumableProduct consumable = product as ConsumableProduct;
            if (consumable == null || consumable.Unit != "acorn")
            {
                continue;
            }
            if (!billerReady && product.GetDefaultCurrency() == Currency.Money)
            {
                continue;
            }
            _acornStoreProducts.Add(product);
        }
    }

    /// <summary>
    /// Up to max deals for adventure play: those holding no quickplay pack.
    /// </summary>
    public static List<GroupedProduct> GetAdventureDeals(int max)
    {
        List<GroupedProduct> deals = OpenDeals(false);
        return deals.GetRange(0, System.Math.Min(max, deals.Count));
    }

    /// <summary>
    /// Quickplay deals: those holding a quickplay pack.
    /// </summary>
    public static List<GroupedProduct> GetQuickplayDeals()
    {
        return OpenDeals(true);
    }

    /// <summary>
    /// The deals not yet bought and not expired that hold a quickplay pack, or that hold none.
    /// </summary>
    private static List<GroupedProduct> OpenDeals(bool quickplay)
    {
        return _deals.FindAll(d => !d.IsConsumed() && !d.IsExpired() && d.Contents.Exists(id => _allProducts[id] is QuickPlayPackProduct) == quickplay);
    }
}
