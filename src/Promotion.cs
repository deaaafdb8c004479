/*
 * Tracks cross-promotion names from the server config and loads their assets from asset bundles.
 * Init keeps only configured names whose bundle exists; CheckPromotionsAvailable runs Init on
 * first use and rechecks the kept names. Lookups add a preview_ prefix when the preview bundle is
 * asked for, and loading either returns the asset or hands it to AssetLibrary with a callback.
 */
using System;
using System.Collections.Generic;
using ParseModule;
using UnityEngine;

public class Promotion
{
    private const string _PREVIEW_PREFIX = "preview_";


    /// <summary>
    /// Stays null until Init runs, so GetRandomPromotion depends on CheckPromotionsAvailable having
    /// been called first, as CrossPromotionMediator does.
    /// </summary>
    public static List<string> currentPromotions;
    private static bool _init;


    public static void Init()
    {
        if (Log.Validate(Log.Type.Server, Log.Verbosity.Entry)) { Debug.Log("Promotion - Init()"); }

        List<string> configuredPromotions = ConfigController.Config.CrossPromotionList;
        currentPromotions = new List<string>();

        for (int i = 0; i < configuredPromotions.Count; i++)
        {
            if (AssetLibrary.BundleExists(configuredPromotions[i]))
            {
                currentPromotions.Add(configuredPromotions[i]);
            }
        }

        _init = true;
    }

    public static bool CheckPromotionsAvailable()
    {
        if (Log.Validate(Log.Type.Server, Log.Verbosity.Entry)) { Debug.Log("Promotion - CheckPromotionsAvailable()"); }
        if (!_init)
        {
            Init();
        }

        // Rechecks each kept name; the first bundle that still exists returns true, and an empty
        // list returns false.
        for (int i = 0; i < currentPromotions.Count; i++)
        {
            if (AssetLibrary.BundleExists(currentPromotions[i]))
            {
                if (Log.Validate(Log.Type.Server, Log.Verbosity.Info)) { Debug.LogWarning("CheckPromotionsAvailable - Promotions available"); }

                return true;
            }
        }

        if (Log.Validate(Log.Type.Server, Log.Verbosity.Warning)) { Debug.LogWarning("CheckPromotionsAvailable - No promotions available"); }

        return false;
    }

    public static bool IsPromotionAvailable(string promotionName, bool isPreview = false)
    {
        // For promotion x with isPreview true the bundle name is preview_x.
        string name = isPreview ? _PREVIEW_PREFIX + promotionName : promotionName;
        bool available = AssetLibrary.BundleExists(name);

        if (Log.Validate(Log.Type.Server, Log.Verbosity.Info)) { Debug.Log("Promotion - Is promotion " + name + " available? " + available); }

        return available;
    }

    public static string GetRandomPromotion()
    {
        // Random.Range with int arguments excludes the maximum, so with three promotions the index
        // is 0, 1 or 2; with an empty list Range returns 0 and the indexer throws.
        int index = UnityEngine.Random.Range(0, currentPromotions.Count);
        string promotion = currentPromotions[index];

        if (Log.Validate(Log.Type.Server, Log.Verbosity.Info)) { Debug.Log("Promotion - GetRandomPromotion: " + promotion); }

        return promotion;
    }

    // use cross promotion mediator... as this shit is bad lol
    public static T GetPromotion<T>(string promotionName, bool isPreview = false) where T : UnityEngine.Object
    {
        string name = isPreview ? _PREVIEW_PREFIX + promotionName : promotionName;

        T promotion = AssetLibrary.Load<T>(name);

        if (Log.Validate(Log.Type.Server, Log.Verbosity.Info)) { Debug.Log("Promotion - GetPromotion: " + name); }

        return promotion;
    }

    // use cross promotion mediator... as this shit is bad lol
    public static void GetPromotion<T>(string promotionName, Action<T> callback, bool isPreview = false) where T : UnityEngine.Object
    {
        string name = isPreview ? _PREVIEW_PREFIX + promotionName : promotionName;

        if (Log.Validate(Log.Type.Server, Log.Verbosity.Info)) { Debug.Log("Promotion - GetPromotion: " + name); }

        // The asset is delivered through callback by AssetLibrary instead of being returned.
        AssetLibrary.Load<T>(name, callback);
    }
}
