/*
 * Holds the quickplay sub-pack products given to SetUp and answers every pack question by looking
 * a product up by pack id and sub-pack number. SetUp must run first: until then the product list
 * is empty and lookups find nothing. Pack-level answers (lock state, name, cost, star requirement)
 * come from sub-pack 0, while totals loop over sub-packs 0 to the count minus 1. Level progress is
 * read from GameStateController's QpStars by PackIndex. Deals are cached when SetUp or
 * GetLatestDeals runs, and filtered again on each read.
 */
using System;
using System.Collections.Generic;
using Purchasing;
using UnityEngine;

/// <summary>
/// What quickplay knows about its packs. A pack is listed by its pack id and made of sub-packs,
/// each a QuickPlayPackProduct; a sub-pack's levels are the files level_F_PackIndex_level, where
/// PackIndex is what TranslatePackIndex gives for the pack and sub-pack. Stars and best moves are
/// kept by GameStateController under that PackIndex.
/// </summary>
public static class QuickplayMediator
{
    /// <summary>
    /// Key holding one flag per pack id; GetPackState checks only that the key exists, so the
    /// stored value does not matter.
    /// </summary>
    private const string _PPREF_PACK_OPENED = "pprefQuickplayPackOpened_{0}";

    private static List<QuickPlayPackProduct> _products = new List<QuickPlayPackProduct>();
    private static List<GroupedProduct> _deals = new List<GroupedProduct>();

    /// <summary>
    /// The list passed in is kept as it is, and the deals are fetched again at the same time.
    /// </summary>
    public static void SetUp(List<QuickPlayPackProduct> products)
    {
        _products = products;
        GetLatestDeals();
    }

    /// <summary>
    /// Adverts show until the player has bought something with money.
    /// </summary>
    public static bool ShouldShowAds()
    {
        // Any owned durable purchase that is a known product buyable with money turns adverts off;
        // ids missing from AllProducts are skipped.
        List<string> owned = ParseModule.WalletController.Wallet.DurablePurchases;
        for (int i = 0; i < owned.Count; i++)
        {
            Product product;
            if (ProductList.AllProducts.TryGetValue(owned[i], out product) && product.IsPurchasable(Currency.Money))
            {
                return false;
            }
        }
        return true;
    }

    public static int TranslatePackIndex(int pack, int subPack)
    {
        QuickPlayPackProduct product = GetProduct(pack, subPack);
        // An unknown pack or sub-pack gives -1.
        return product == null ? -1 : product.PackIndex;
    }

    /// <summary>
    /// x is the pack id and y the sub-pack.
    /// </summary>
    public static Vector2 InverseTranslatePackIndex(int packIndex)
    {
        // Takes the first product with that PackIndex; when none matches, both parts are -1.
        QuickPlayPackProduct product = _products.Find(p => p.PackIndex == packIndex);
        return product == null ? new Vector2(-1, -1) : new Vector2(product.Pack, product.SubPack);
    }

    public static List<int> GetAvailablePacks()
    {
        // Pack ids appear once each, in the order they are first met in the product list; products
        // with packs 2, 2, 5 give [2, 5].
        List<int> packs = new List<int>();
        for (int i = 0; i < _products.Count; i++)
        {
            if (!packs.Contains(_products[i].Pack))
            {
                packs.Add(_products[i].Pack);
            }
        }
        return packs;
    }

    public static int GetAvailableSubPacks(int pack)
    {
        // The loops below take a pack's sub-packs to be numbered from 0 up to this count minus 1.
        return _products.FindAll(p => p.Pack == pack).Count;
    }

    /// <summary>
    /// A sub-pack is open once bought, or once the player's stars reach its star requirement.
    /// </summary>
    public static bool PackUnlocked(int pack, int subPack)
    {
        QuickPlayPackProduct product = GetProduct(pack, subPack);
        if (product.IsConsumed())
        {
            return true;
        }
        // A requirement of 0 or less never opens by stars; with a requirement of 30 and 32 stars,
        // the sub-pack is open.
        return product.StarRequirement > 0 && ParseModule.GameStateController.RetrieveUserTotalStarCount() >= product.StarRequirement;
    }

    public static bool IsPackComingSoon(int pack)
    {
        // Judged by the last sub-pack: a pack with 3 sub-packs asks sub-pack 2.
        return GetProduct(pack, GetAvailableSubPacks(pack) - 1).ComingSoon;
    }

    public static bool PackFilesDownloaded(int pack, int subPack)
    {
        // Only the sub-pack's first level file is checked; PackIndex 7 looks for level_F_7_0.
        return ParseModule.AssetLibrary.AssetExists(string.Format("level_F_{0}_0", TranslatePackIndex(pack, subPack)));
    }

    public static QuickplaySlide.Status GetPackState(int pack)
    {
        // The checks run in order, so a locked pack reports Locked even when its files are
        // missing.
        if (!PackUnlocked(pack, 0))
        {
            return QuickplaySlide.Status.Locked;
        }
        if (!PackFilesDownloaded(pack, 0))
        {
            return QuickplaySlide.Status.NeedsDownload;
        }
        if (!PlayerPrefs.HasKey(string.Format(_PPREF_PACK_OPENED, pack)))
        {
            return QuickplaySlide.Status.Closed;
        }
        return QuickplaySlide.Status.Open;
    }

    public static void SavePackOpenLocally(int pack)
    {
        // Setting this key moves the pack from Closed to Open in GetPackState.
        PlayerPrefs.SetInt(string.Format(_PPREF_PACK_OPENED, pack), 1);
    }

    public static int GetPackSize(int pack, int subPack)
    {
        return GetProduct(pack, subPack).Levels;
    }

    /// <summary>
    /// The number of levels in all the pack's sub-packs, as text.
    /// </summary>
    public static string GetPackSize(int pack)
    {
        int total = 0;
        // Sub-packs of 20, 20 and 30 levels give "70".
        for (int i = 0; i < GetAvailableSubPacks(pack); i++)
        {
            total += GetPackSize(pack, i);
        }
        return total.ToString();
    }

    public static int TotalLevelsAvailable(int pack)
    {
        int total = 0;
        for (int i = 0; i < GetAvailableSubPacks(pack); i++)
        {
            // Only unlocked sub-packs add to the total.
            if (PackUnlocked(pack, i))
            {
                total += GetPackSize(pack, i);
            }
        }
        return total;
    }

    public static int TotalLevelsCompleted(int pack)
    {
        int total = 0;
        for (int i = 0; i < GetAvailableSubPacks(pack); i++)
        {
            if (!PackUnlocked(pack, i))
            {
                continue;
            }
            for (int level = 0; level < GetPackSize(pack, i); level++)
            {
                // A level counts as completed once it has at least one star stored.
                if (GetLevelStars(pack, i, level) > 0)
                {
                    total++;
                }
            }
        }
        return total;
    }

    public static int GetLevelStars(int pack, int subPack, int level)
    {
        int packIndex = TranslatePackIndex(pack, subPack);
        List<List<int>> stars = ParseModule.GameStateController.GameState.QpStars;
        // Unknown packs and levels with no stored entry give 0 stars; with QpStars [[3,1],[2]],
        // PackIndex 1 and level 1 give 0, and level 0 gives 2.
        if (packIndex < 0 || packIndex >= stars.Count || level >= stars[packIndex].Count)
        {
            return 0;
        }
        return stars[packIndex][level];
    }

    public static string GetLevelSize(int pack, int subPack, int level)
    {
        // The level number is not used, so every level of the sub-pack reports the product's
        // GridSize.
        return GetProduct(pack, subPack).GridSize;
    }

    public static string GetPackName(int pack)
    {
        return GetProduct(pack, 0).GetDisplayName();
    }

    public static string GetPackDescription(int pack)
    {
        return GetPackDescription(pack, 0);
    }

    public static string GetPackDescription(int pack, int subPack)
    {
        return GetProduct(pack, subPack).Description;
    }

    public static int GetPackStarRequirement(int pack)
    {
        return GetProduct(pack, 0).StarRequirement;
    }

    public static string GetPackCost(int pack)
    {
        return GetPackCost(pack, 0);
    }

    public static string GetPackCost(int pack, int subPack)
    {
        return GetProduct(pack, subPack).GetPrice();
    }

    public static Sprite GetPackIcon(int pack)
    {
        // Icons, slide art and backgrounds are loaded by name, with the pack id as suffix.
        return Resources.Load<Sprite>(string.Format("QuickplayIcon_{0}", pack));
    }

    public static Sprite GetPackSlideArt(int pack)
    {
        return Resources.Load<Sprite>(string.Format("QuickplaySlideArt_{0}", pack));
    }

    /// <summary>
    /// Null when the pack has no background prefab.
    /// </summary>
    public static GameObject GetPackBackground(int pack)
    {
        return Resources.Load<GameObject>(string.Format("QuickplayBackground_{0}", pack));
    }

    /// <summary>
    /// Buys the pack's first sub-pack.
    /// </summary>
    public static void Purchase(int pack, Action<PurchaseResult> callback)
    {
        Purchase(pack, 0, callback);
    }

    public static void Purchase(int pack, int subPack, Action<PurchaseResult> callback)
    {
        // The receipt is dropped, and a null callback is allowed.
        Store.Purchase(GetProduct(pack, subPack), (result, receipt) =>
        {
            if (callback != null)
            {
                callback(result);
            }
        });
    }

    /// <summary>
    /// The deals last fetched by GetLatestDeals, less those bought or expired since.
    /// </summary>
    public static List<GroupedProduct> GetDeals()
    {
        // The stored list is not pruned; bought and expired deals are filtered out on each call.
        return _deals.FindAll(d => !d.IsConsumed() && !d.IsExpired());
    }

    public static void GetLatestDeals()
    {
        _deals = ProductList.GetQuickplayDeals();
    }

    private static QuickPlayPackProduct GetProduct(int pack, int subPack)
    {
        // Takes the first product matching both numbers; gives null when there is none.
        return _products.Find(p => p.Pack == pack && p.SubPack == subPack);
    }
}
