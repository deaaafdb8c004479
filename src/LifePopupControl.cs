using System;
using UnityEngine;
using UnityEngine.UI;
using UserInterface.Store;

/// <summary>
/// The life popup: the player's lives, the time to the next life, and the lives pack that the
/// store sells. In a purchase flow the popup hands over to the store once the pack is opened.
/// </summary>
public class LifePopupControl : AnimatedPopupControl
{
    [SerializeField]
    private Text _livesText;
    [SerializeField]
    private Text _timeText;

    private bool _attached;

    public override void BeginPopup()
    {
        base.BeginPopup();

        LifeTracker.LifeUpdatedEvent += LifeUpdatedEvent;
        _attached = true;
        // Shown at once, before the tracker's next update a second later.
        LifeUpdatedEvent(LifeTracker.Instance.Life, LifeTracker.Instance.GetRemaining());
    }

    private void LifeUpdatedEvent(int newLife, TimeSpan newTime)
    {
        _livesText.text = string.Format("{0}/{1}", newLife, LifeTracker.MaxLives);
        _timeText.text = string.Format("{0}:{1:D2}", (int)newTime.TotalMinutes, newTime.Seconds);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (_attached)
        {
            LifeTracker.LifeUpdatedEvent -= LifeUpdatedEvent;
        }
    }

    /// <summary>
    /// Opens the store on the lives pack, over this popup.
    /// </summary>
    public void BuyLives()
    {
        if (IsAnimating) return;

        StorePopup.SpawnLifeStore(true);

        if (GetPopup<LifePopup>().IsPurchaseFlow)
        {
            Close();
        }
    }
}
