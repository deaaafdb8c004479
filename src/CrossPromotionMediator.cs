/*
 * Wraps Promotion lookups so callers get null instead of a failed load: a random name only when
 * some promotion bundle exists, and the preview sprite or full object only when its own bundle
 * exists.
 */
using UnityEngine;

public static class CrossPromotionMediator
{
    public static string GetRandomAvailablePromotion()
    {
        if (!Promotion.CheckPromotionsAvailable())
        {
            return null;
        }
        
        return Promotion.GetRandomPromotion();
    }

    public static Sprite GetPromotionIcon(string promotion)
    {
        if (!Promotion.IsPromotionAvailable(promotion, true))
        {
            return null;
        }

        return Promotion.GetPromotion<Sprite>(promotion, true);
    }

    public static GameObject GetPromotionObject(string promotion)
    {
        if (!Promotion.IsPromotionAvailable(promotion, false))
        {
            return null;
        }

        return Promotion.GetPromotion<GameObject>(promotion, false);
    }
}
