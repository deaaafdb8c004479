/*
 * Generic friend picker popup: it loads the SelectFriendsPopup UI and, in Begin, passes its
 * SelectFriendData to the control. Subclasses such as RequestTicketPopup fill _data in their
 * constructors, since the base constructor is protected and does not set it.
 */
using SocialModule;
using System;
using System.Collections.Generic;
using UnityEngine;

public class SelectFriendsPopup : UserInterface.System.Popup
{
    internal SelectFriendData _data;

    protected SelectFriendsPopup()
    {
    }

    protected override string UiToLoad
    {
        get { return "SelectFriendsPopup"; }
    }

    public override void Begin()
    {
        base.Begin();
        var control = GetControl<SelectFriendsPopupControl>();
        // Without a matching control the data is never delivered.
        if (control == null) return;
        control.Init(_data);
    }
}

public struct SelectFriendData
{
    public string titleCode;
    public string tagline;
    public string buttonText;
    public Action<List<string>, Action<bool>> onSelect;
    public GameObject UiAccent;
    public ISocialUser[] friendPool;
    public bool downloadImages;
    public FriendEnabledCheck friendEnabledCheck;
    public string messageType;

    public SelectFriendData(Action<List<string>, Action<bool>> onSelect, string titleCode = "GENSF_Title",
        string tagline = "GENSF_Tagline", string buttonText = "GENSF_Button", GameObject UiAccent = null, ISocialUser[] friends = null, 
        bool downloadImages = false, FriendEnabledCheck friendEnabledCheck = null, string messageType = "")
    {
        this.titleCode = titleCode;
        this.tagline = tagline;
        this.buttonText = buttonText;
        this.onSelect = onSelect;
        this.UiAccent = UiAccent;
        // A null friend list falls back to the network service's friend list as it stands when the
        // struct is built.
        this.friendPool = friends ?? SocialNetwork.Service.Friends;
        this.downloadImages = downloadImages;
        this.friendEnabledCheck = friendEnabledCheck;
        this.messageType = messageType;
    }
}
