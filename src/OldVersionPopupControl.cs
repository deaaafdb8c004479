/*
 * Update prompt whose button and back action both open the configured store page.
 */
using ParseModule;
using UnityEngine;

public class OldVersionPopupControl : AnimatedPopupControl
{
    public void OpenUpdate()
    {
        Application.OpenURL(ConfigController.Config.StoreUrl);
    }

    /// <summary>
    /// Back opens the store instead of closing, so this popup cannot be dismissed.
    /// </summary>
    public override void Escape()
    {
        OpenUpdate();
    }
}
