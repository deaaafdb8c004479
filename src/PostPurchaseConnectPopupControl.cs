/*
 * Post-purchase prompt offering a social network connection, a game service login, or dismissal.
 * Each choice closes the popup before acting.
 */
using SocialModule;
using UnityEngine;
using UnityEngine.UI;

public class PostPurchaseConnectPopupControl : AnimatedPopupControl
{
    [SerializeField]
    private Image _serviceImage;
    [SerializeField]
    private Sprite _androidServiceSprite;
    [SerializeField]
    private Sprite _iosServiceSprite;

    public override void BeginPopup()
    {
        base.BeginPopup();

        SetServiceIcon();
    }

    public void SetServiceIcon()
    {
        _serviceImage.sprite = _androidServiceSprite;
    }

    public void ConnectFacebook()
    {
        Close();

        UserInterface.System.PopupMachine.Spawn(new UserInterface.FacebookConnectPopup(), true);
    }

    public void ConnectServices()
    {
        Close();

        // Already signed-in players just see the popup close; otherwise CheckGameService runs
        // after the login callback, whatever its result.
        if (!GameService.Service.IsLoggedIn)
        {
            GameService.Service.Login((result, user) =>
            {
                UnityEngine.Debug.Log("Game Service Initialization result: " + result.Succeeded);
                ParseModule.UserController.CheckGameService(() =>
                {
                    UnityEngine.Debug.Log("Checked Game Service");
                });
            });
        }
    }

    public void MaybeLater()
    {
        Close();
    }
}
