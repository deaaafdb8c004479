/*
 * Friend-selection popup for asking friends for unlock help: it sends an UnlockRequest message to
 * the chosen friends and lets MessageTimeGating decide which friends can be asked.
 */
using SocialModule;
using System;
using System.Collections.Generic;
using UnityEngine;
using UserInterface.System;

public class RequestTicketPopup : SelectFriendsPopup
{
    private static Action<List<string>, Action<bool>> _sendUnlockRequests = (selected, onSent) => {
        // An empty selection sends nothing and never calls onSent; one friend uses the
        // single-message call, and several use the batch call.
        if (selected.Count == 0) return;

        if (selected.Count == 1)
        {
            SocialConduit.SendMessage(selected[0], new ParseModule.LocalData.Message("UnlockRequest"), onSent);
        }
        else
        {
            SocialConduit.SendMessages(selected, new ParseModule.LocalData.Message("UnlockRequest"), onSent);
        }
    };

    private static FriendEnabledCheck _canRequestFrom = (id) =>
    { 
        return MessageTimeGating.CanSendMessage(id, "UnlockRequest");
    };

    public RequestTicketPopup() 
    {
        _data = new SelectFriendData(_sendUnlockRequests,  
            "RBRT_Title", "RBRT_Tagline", "GENSF_Button", null, null, false, _canRequestFrom, "UnlockRequest");
    }

}
