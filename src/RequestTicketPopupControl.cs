/*
 * Popup control that exposes a friend content tiler to the inspector.
 */
using SocialModule;
using UnityEngine;
using UnityEngine.UI;
using UserInterface.System;
using UserInterface.Store;

public class RequestTicketPopupControl : PopupControl
{
    [SerializeField] private FriendContentTiler _contentHolder;

    public void SetUp()
    {
        
    }
} 
