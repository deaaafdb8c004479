using System;
using UserInterface.System;

/// <summary>
/// Daily reminder to invite friends.
/// </summary>
public class InviteFriendsTracker : DailyPopupTracker
{
    public override void CreatePopup(Action<Popup> callback)
    {
        callback(new InviteFriendsPopup());
    }
}
