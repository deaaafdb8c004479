using System.Collections.Generic;
using SocialModule;
using UnityEngine;

/// <summary>
/// Two-column rows of friends to pick from; friends that the enabled check refuses show greyed out
/// and cannot be picked.
/// </summary>
public class FriendContentTiler : MonoBehaviour
{
    [SerializeField]
    private ElementTiler _tiler;
    [SerializeField]
    private Sprite _defaultProfile;

    private ISocialUser[] _friends;
    private FriendPanelData[] _data;

    public void SetUp(ISocialUser[] friends, bool downloadImages, FriendEnabledCheck enabledCheck)
    {
        _friends = friends;
        _data = new FriendPanelData[friends.Length];
        for (int i = 0; i < friends.Length; i++)
        {
            _data[i] = new FriendPanelData(friends[i].Id, friends[i].Name, true, i);
            _data[i].disabled = enabledCheck != null && !enabledCheck(friends[i].Id);
            _data[i].profile = _defaultProfile;
        }

        GameObject[] rows = _tiler.SetUp(Mathf.CeilToInt(friends.Length / 2f), null);
        for (int i = 0; i < rows.Length; i++)
        {
            InvitableFriendPair pair = rows[i].GetComponent<InvitableFriendPair>();
            FillPanel(pair.panelLeft, i * 2, downloadImages);
            FillPanel(pair.panelRight, i * 2 + 1, downloadImages);
        }
    }

    private void FillPanel(FriendPanel panel, int index, bool downloadImages)
    {
        // The right half of the last row stays hidden when the friend count is odd.
        if (index >= _data.Length)
        {
            panel.Active = false;
            return;
        }
        panel.SetUp(_data[index]);
        panel.UpdateProfilePicture();

        if (!downloadImages)
        {
            return;
        }
        _data[index].profileRetrievalStatus = 0;
        SocialNetwork.Service.RetrieveProfilePicture(_friends[index].Id, (result, pic) =>
        {
            if (this == null || !result.Succeeded)
            {
                return;
            }
            _friends[index].Avatar = pic;
            _data[index].profile = SpriteTools.SpriteFromTexture(pic);
            _data[index].profileRetrievalStatus = 1;
            panel.UpdateProfilePicture();
        });
    }

    /// <summary>
    /// The ids of the friends picked, in list order.
    /// </summary>
    public List<string> Selected()
    {
        List<string> selected = new List<string>();
        for (int i = 0; i < _data.Length; i++)
        {
            if (_data[i].selected && !_data[i].disabled)
            {
                selected.Add(_data[i].socialNetworkId);
            }
        }
        return selected;
    }
}
