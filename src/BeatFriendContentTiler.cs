/*
 * Lays out friends two to a tiled row panel and fills panels on demand through the tiler's update
 * callback. Profile pictures download lazily the first time a friend is shown, then refresh on
 * every active panel. Selection lives in the FriendPanelData records, and both ToggleFriends and
 * SendChallenge read those records, so SetUp must run first.
 */
using System.Collections.Generic;
using ParseModule;
using SocialModule;
using UnityEngine;
using UnityEngine.UI;

public class BeatFriendContentTiler : MonoBehaviour {

	#region VARIABLES

	public ElementTiler tiler;

    public ISocialUser[] friends; // the friends that are being used for the tiler
    private FriendPanelData[] data; // the data used to create the repeat panels
    private InvitableFriendPair[] panels; // the behavior components of the friend panels that we instantiate

    public Sprite defaultProfile;

    /// <summary>
    /// Every friend starts selected, so the first ToggleFriends call deselects everyone.
    /// </summary>
    private bool defaultSelectionState = true;
    private bool selectionState;

    /// <summary>
    /// Level number sent as text in the challenge message.
    /// </summary>
    private int _level;

    #endregion

    #region SET UP METHODS

    public void SetUp(ISocialUser[] invFriends, int level)
    {
        _level = level;
        friends = invFriends;
        selectionState = defaultSelectionState;
        // Rows round up, so 5 friends need 3 rows. UpdatePanel is handed to the tiler as its
        // refresh callback, and data is built before the first fill.
        panels = GetPanelBehaviours(tiler.SetUp(Mathf.CeilToInt(friends.Length / 2f), UpdatePanel));
        data = FormatFriendData(friends);
        UpdateInitialPanels();
    }

    private void UpdateInitialPanels()
    {
        for (var i = 0; i < panels.Length; ++i)
        {
            // Fills only the panels the tiler left active, with panel i showing row i.
            if (panels[i].gameObject.activeSelf)
                UpdatePanel(i, i);
        }
    }

    private void UpdatePanelPictures()
    {
        for (var i = 0; i < panels.Length; ++i)
        {
            if (!panels[i].gameObject.activeSelf) continue;
            panels[i].panelLeft.UpdateProfilePicture();
            panels[i].panelRight.UpdateProfilePicture();
        }
    }

    private FriendPanelData[] FormatFriendData(ISocialUser[] friends)
    {
        var data = new FriendPanelData[friends.Length];

        for (int i = 0; i < friends.Length; ++i)
        {
            data[i] = new FriendPanelData(friends[i].Id, friends[i].Name, defaultSelectionState, i);
        }

        return data;
    }

    private InvitableFriendPair[] GetPanelBehaviours(GameObject[] panels)
    {
        var panelBehaviours = new InvitableFriendPair[panels.Length];

        for (int i = 0; i < panels.Length; ++i)
        {
            panelBehaviours[i] = panels[i].GetComponent<InvitableFriendPair>();
        }

        return panelBehaviours;
    }

    #endregion

    #region ACTIVE METHODS

    public void UpdatePanel(int panel, int content)
    {
        // Row c shows friends 2c and 2c+1. For example, row 2 shows friends 4 and 5.
        var index = content * 2;

        UpdateSubPanel(panel, index);
        UpdateSubPanel(panel, index + 1);

        // With 5 friends, row 2 has index 4, and 4 + 1 >= 5 hides the right slot. Later rows turn
        // it back on.
        if (index + 1 >= data.Length)
        {
            panels[panel].panelRight.Active = false;
        }
        else if (!panels[panel].panelRight.Active)
        {
            panels[panel].panelRight.Active = true;
        }
    }

    public void UpdateSubPanel(int panel, int content)
    {
        if (content >= data.Length)
        {
            return;
        }

        // Even indices go left and odd ones go right, matching the 2c and 2c+1 layout.
        var isLeft = content % 2 == 0;
        var friend = isLeft ? panels[panel].panelLeft : panels[panel].panelRight;

        friend.SetUp(data[content]);
        DownloadProfile(content, friend);
    }

    /// <summary>
    /// A positive profileRetrievalStatus means downloaded, negative means not yet requested, and
    /// zero means requested. Setting zero before the request stops a second download when the row
    /// is shown again.
    /// </summary>
    public void DownloadProfile(int content, FriendPanel friend)
    {
        if (data[content].profileRetrievalStatus > 0)
        {
            friend.profile.sprite = data[content].profile;
        }
        else if (data[content].profileRetrievalStatus < 0)
        {
            data[content].profileRetrievalStatus = 0;
            data[content].profile = defaultProfile;
            // On error the status stays at zero, so that friend is never retried and the record
            // keeps the default sprite.
            SocialNetwork.Service.RetrieveProfilePicture(friends[content].Id, (result, pic) => {
                if (string.IsNullOrEmpty(result.error))
                {
                    SaveProfilePic(content, pic);
                }
            });
        }
    }

    private void SaveProfilePic(int friend, Texture2D picture)
    {
        // Wraps the index into the current data length.
        friend %= data.Length;
        var profile = SpriteTools.SpriteFromTexture(picture);
        friends[friend].Avatar = picture;

        data[friend].profile = profile;
        data[friend].profileRetrievalStatus = 1;

        // Refreshes every active panel, since the panel showing this friend may have changed while
        // the download ran.
        UpdatePanelPictures();
    }

    public void ToggleFriends()
    {
        // The flipped state is applied to all records and then to every panel.
        selectionState = !selectionState;
        ToggleAllFriends(selectionState);
    }

    private void ToggleAllFriends(bool state)
    {
        for (var i = 0; i < data.Length; ++i)
        {
            // Written straight to the records, skipping FriendPanel.Selected. Each panel then
            // resyncs through UpdateSelectionStatus.
            data[i].selected = state;
        }

        for (var i = 0; i < panels.Length; ++i)
        {
            var panel = panels[i];
            panel.panelLeft.UpdateSelectionStatus();
            panel.panelRight.UpdateSelectionStatus();
        }
    }

    public void SendChallenge()
    {
        List<string> challengers = new List<string>();
        // Collects selected friends whether or not their rows are visible.
        for (int i = 0; i < data.Length; i++)
        {
            if (data[i].selected)
            {
                challengers.Add(data[i].socialNetworkId);
            }
        }

        SocialConduit.SendMessages(challengers, new ParseModule.LocalData.Message("Challenge", _level.ToString()));
    }
    #endregion

}

/// <summary>
/// Holds the left and right FriendPanel of one tiled row.
/// </summary>
public class InvitableFriendPair : MonoBehaviour
{
    public FriendPanel panelLeft;
    public FriendPanel panelRight;

    public void SetUp(FriendPanelData panelL, FriendPanelData panelR)
    {
        panelLeft.SetUp(panelL);
        panelRight.SetUp(panelR);
    }
}
