/*
 * Runs one deal tile in the quickplay menu. SetUp stores the product and callbacks, Update shows a
 * countdown to the expiry, and OpenDeal buys the product. Acorn deals go through a confirmation
 * popup first. After a successful purchase the purchase callback runs, or is handed to a download
 * popup when assets are still needed. CreateDeal builds a tile from the product's store icon
 * prefab.
 */
using System;
using Purchasing;
using UnityEngine;
using UnityEngine.UI;
using UserInterface;
using UserInterface.System;
using Purchasing;
using ParseModule;

public class QuickplayDeal : MonoBehaviour
{
    private const string _DEAL_RESOURCE = "QuickplayDeal";

    [SerializeField]
    private Text _price;
    [SerializeField]
    private Text _timer;
    [SerializeField]
    private Animator _animator;

    private GroupedProduct _product;
    
    private Action _onPurchase;
    private Action _onExpire;
    /// <summary>
    /// Null means the deal has no expiry, so no timer is shown.
    /// </summary>
    private DateTime? _expirtation;

    /// <summary>
    /// Makes the red colour and wobble apply only once.
    /// </summary>
    private bool _finalCountdown;

    public void SetUp(GroupedProduct product, Action onPurchase, Action onExpire = null)
    {
        if (_price != null)
        {
            _price.text = product.GetPrice();
        }
        _product = product;
        _expirtation = product.ExpirationDate;
        _onPurchase = onPurchase;
        _onExpire = onExpire;
    }

    /// <summary>
    /// Needs SetUp first, since _product is read here.
    /// </summary>
    public void OpenDeal()
    {
        if (_product.GetDefaultCurrency() == Currency.Acorn)
        {
            PopupMachine.Spawn(new QuickplayAcornPurchasePopup(_product, () =>
            {
                PurchaseDeal(_product, PurchaseFinished);
            }), true);
        }
        else
        {
            PurchaseDeal(_product, PurchaseFinished);
        }
    }

    /// <summary>
    /// Forwards only the purchase result and drops the receipt.
    /// </summary>
    private static void PurchaseDeal(GroupedProduct deal, Action<PurchaseResult> callback)
    {
        Purchasing.Store.Purchase(deal, (result, receipt) =>
        {
            if (callback != null)
            {
                callback(result);
            }
        });
    }

    /// <summary>
    /// Any result other than Success does nothing.
    /// </summary>
    private void PurchaseFinished(PurchaseResult result)
    {
        if (result != PurchaseResult.Success)
        {
            return;
        }

        if (AssetLibrary.IsDownloadRequired())
        {
            PopupMachine.Spawn(new DownloadPopup(_onPurchase), false);
        }
        else if (_onPurchase != null)
        {
            _onPurchase();
        }
    }

    private void Update()
    {
        if (!_expirtation.HasValue || _timer == null)
        {
            return;
        }
        _timer.text = DetermineTime();
    }

    /// <summary>
    /// Each call past the expiry runs _onExpire, or logs an error when none was given, as happens
    /// for tiles built by CreateDeal.
    /// </summary>
    private string DetermineTime()
    {
        TimeSpan span = _expirtation.Value - DateTime.UtcNow;
        if (span.TotalSeconds < 0)
        {
            if (_onExpire != null)
            {
                _onExpire();
            }
            else
            {
                Debug.LogError("Deal expired but there is no action to remove it");
            }
        }

        // Negative spans also pass this test, so an expired deal turns red too.
        if (span.TotalHours < 8 && !_finalCountdown)
        {
            _timer.color = new Color(1f, 0.275f, 0.4f);
            if (_animator != null)
            {
                _animator.enabled = true;
                _animator.SetBool("Wobble", true);
            }
            _finalCountdown = true;
        }
        
        return FormatTime(span);
    }

    /// <summary>
    /// Hours are total hours, not capped at 24. A span of 1 day, 2 hours, 5 minutes and 9 seconds
    /// shows as 26:05:09.
    /// </summary>
    private string FormatTime(TimeSpan span)
    {
        return string.Format("{0}:{1}:{2}", ((int)span.TotalHours).ToString("D2"), span.Minutes.ToString("D2"),
            span.Seconds.ToString("D2"));
    }

    /// <summary>
    /// Returns null when the product has no icon, the icon has no QuickplayDeal, or Add fails.
    /// ResetStore is the purchase callback, and each new tile is placed last under the parent.
    /// </summary>
    public static QuickplayDeal CreateDeal(GroupedProduct product, Transform parent)
    {
        GameObject reference = product.GetStoreIcon();
        if (reference == null)
        {
            return null;
        }

        QuickplayDeal reference_cs = reference.GetComponent<QuickplayDeal>();
        if (reference_cs == null)
        {
            return null;
        }
        
        QuickplayDeal deal = MainCanvas.Add(reference_cs, parent, product.GetDisplayName());
        if (deal == null)
        {
            return null;
        }
        
        deal.SetUp(product, QuickplayControl.ResetStore, null);
        deal.transform.SetAsLastSibling();

        return deal;
    }
}
