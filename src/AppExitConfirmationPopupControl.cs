/*
 * Confirming starts the close and quits the application, but only when the popup is not animating.
 */
using UnityEngine;

public class AppExitConfirmationPopupControl : AnimatedPopupControl
{
    #region PUBLIC METHODS

    public void ConfirmQuit()
    {
        if (IsAnimating)
        {
            return;
        }

        Close();
        Application.Quit();
    }

    #endregion
}
