/*
 * Offers account connection after a purchase, spawned only when the player is signed in to neither
 * the game service nor the social network.
 */
using SocialModule;
using UserInterface.System;

public class PostPurchaseConnectPopup : Popup
{
    protected override string UiToLoad { get { return "PostPurchaseConnectPopup"; } }

    public static void SpawnIfUnconnected()
    {
        if (SocialModule.GameService.Service.IsLoggedIn || SocialNetwork.Service.IsLoggedIn)
        {
            return;
        }

        PopupMachine.Spawn(new PostPurchaseConnectPopup(), true);
    }
}
