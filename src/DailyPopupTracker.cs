using System;
using UserInterface.System;

/// <summary>
/// One kind of daily popup: shown at most once a day.
/// </summary>
public abstract class DailyPopupTracker
{
    public DateTime lastReveal;

    public virtual bool CanShow()
    {
        return DateTime.Now - lastReveal >= TimeSpan.FromDays(1);
    }

    public bool CanShowFirstRun()
    {
        return CanShow();
    }

    public abstract void CreatePopup(Action<Popup> callback);

    public void SetLastReveal()
    {
        lastReveal = DateTime.Now;
    }
}
