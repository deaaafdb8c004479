/*
 * Shows a time-limited deal: Init sets the price and expiration, Update refreshes a countdown each
 * frame, and the purchase button either buys the product or, once it is bought, opens quickplay.
 * After a successful purchase any required asset download runs first, and then OnPurchase switches
 * the popup into its view mode.
 */
using Purchasing;
using System;
using UnityEngine;
using UnityEngine.UI;
using UserInterface.System;

public class QuickplayDealPopupControl : AnimatedPopupControl
{
    [SerializeField]
    private Text _priceText;

    [SerializeField]
    private Image _bkgImage;

    [SerializeField]
    private Text _title;

    [SerializeField]
    private Text _description;

    [SerializeField]
    private Text _timer;

    [SerializeField]
    private Animator _animator;

    private DateTime? _expirtation;
    private bool _finalCountdown;
    private Product _product;

    private bool purchaseOnClick = true;

    public void Init(Product product)
    {
        _priceText.text = product.GetPrice();
        var group = product as GroupedProduct;
        _expirtation = group.ExpirationDate;
        _product = product;
    }

    private void Update()
    {
        // Until Init provides an expiration, the timer is left untouched.
        if (_expirtation == null || _timer == null) return;

        _timer.text = DetermineTime();
    }

    private string DetermineTime()
    {
        TimeSpan span = _expirtation.Value - DateTime.UtcNow;

        // Once the deal has expired the popup is asked to close, but the text is still formatted
        // for this frame.
        if (span.TotalSeconds < 0)
        {
            Close();
        }

        // Below eight hours the timer turns red and the wobble animation starts; _finalCountdown
        // latches so this runs only once rather than every frame.
        if (span.TotalHours < 8 && !_finalCountdown)
        {
            _timer.color = new Color(1f, 0.275f, 0.4f, 1f);
            if (_animator != null)
            {
                _animator.enabled = true;
                _animator.SetBool("Wobble", true);
            }
            _finalCountdown = true;
        }
        return FormatTime(span);
    }

    private string FormatTime(TimeSpan span)
    {
        // TotalHours folds days into the hours, so 1 day 2h 3m 4s prints as 26:03:04.
        return string.Format("{0}:{1}:{2}", ((int)span.TotalHours).ToString("D2"), span.Minutes.ToString("D2"), span.Seconds.ToString("D2"));
    }

    public void ButtonPurchase()
    {
        if (!purchaseOnClick)
        {
            StateMachine.LoadNewState(new QuickplayState());
            Close();
            return;
        }

        Store.Purchase(_product, (result, receipt) => 
        {
            if (result != PurchaseResult.Success) return;

            if (ParseModule.AssetLibrary.IsDownloadRequired())
            {
                // When assets must be downloaded, OnPurchase is handed to the download popup
                // instead of running immediately.
                PopupMachine.Spawn(new DownloadPopup(OnPurchase), true);
            }
            else
            {
                OnPurchase();
            }
        });
    }

    public void ButtonClose()
    {
        Close();
    }

    public void OnPurchase()
    {
        _animator.gameObject.SetActive(false);
        _timer.gameObject.SetActive(false);
        _priceText.text = I2.Loc.ScriptLocalization.Get("QPDEALPOPUP_View");
        purchaseOnClick = false;
    }
}
