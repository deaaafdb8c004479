/*
 * Handles a failed quickplay: playing on just closes, the hint option closes and opens the hint
 * store, and leaving exits with the popup's level data when present.
 */
using UserInterface.Store;
using UserInterface.System;

public class QuickplayFailPopupControl : AnimatedPopupControl
{
    public void PlayOn()
    {
        Close();
    }

    public void GetHint()
    {
        Close();
        StorePopup.SpawnHintStore(true);
    }

    public void ToMenu()
    {
        var popup = GetPopup<QuickplayFailPopup>();

        if (popup == null)
        {
            Close();
            return;
        }

        LevelEndNavigation.QuickplayExit(popup.Data);
        Close();
    }
}
