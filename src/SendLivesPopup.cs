/*
 * Friend-picker popup for sending lives. It fills the base popup's data with a send callback, text
 * keys, an accent prefab loaded from Resources, an optional friend list, and a per-friend check on
 * the "Life" message.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using SocialModule;
using ParseModule.LocalData;

public class SendLivesPopup : SelectFriendsPopup
{
    /// <summary>
    /// With no friends selected nothing is sent and onSent is never called. One friend uses the
    /// single send, and more use the batch send.
    /// </summary>
    static Action<List<string>, Action<bool>> _livesCallback = (selected, onSent) =>
    {
        if (selected.Count == 0)
        {
            return;
        }
        else if (selected.Count == 1)
        {
            SocialConduit.SendMessage(selected[0], new Message("Life"), onSent);
        }
        else
        {
            SocialConduit.SendMessages(selected, new Message("Life"), onSent);
        }
    };
    
    /// <summary>
    /// A friend can be picked only when the time gating allows another "Life" message to them.
    /// </summary>
    static FriendEnabledCheck _checkLivesAvailable = (id) =>
    {
        return MessageTimeGating.CanSendMessage(id, "Life");
    };
    
    /// <summary>
    /// A null friends array is passed on as it is to SelectFriendData.
    /// </summary>
    public SendLivesPopup(ISocialUser[] friends = null)
    {
        _data = new SelectFriendData(
            _livesCallback,
            "SLIFE_Title",
            "SLIFE_Tagline",
            "GENSF_Button",
            Resources.Load<GameObject>("SendLifeAccent"),
            friends,
            
            false,
            
            _checkLivesAvailable,
            
            "Life"
        );
    }
}
