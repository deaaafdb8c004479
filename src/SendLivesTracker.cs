using System;
using SocialModule;
using UserInterface.System;

/// <summary>
/// Daily reminder to send lives, offered only when the player has friends to send them to.
/// </summary>
public class SendLivesTracker : DailyPopupTracker
{
    public override bool CanShow()
    {
        return base.CanShow() && SocialNetwork.Service.Friends.Length > 0;
    }

    public override void CreatePopup(Action<Popup> callback)
    {
        callback(new SendLivesPopup());
    }
}
