using System.Collections.Generic;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Lists the friends to pick from with the popup's texts, and hands the picked ids to the popup's
/// onSelect; the popup closes once they are sent.
/// </summary>
public class SelectFriendsPopupControl : AnimatedPopupControl
{
    [SerializeField]
    private Text _title;
    [SerializeField]
    private Text _tagline;
    [SerializeField]
    private Text _buttonText;
    [SerializeField]
    private Button _sendButton;
    [SerializeField]
    private Transform _accentHolder;
    [SerializeField]
    private GameObject _noFriends;
    [SerializeField]
    private FriendContentTiler _friends;

    private SelectFriendData _data;

    public void Init(SelectFriendData data)
    {
        _data = data;
        _title.text = ScriptLocalization.Get(data.titleCode);
        _tagline.text = ScriptLocalization.Get(data.tagline);
        _buttonText.text = ScriptLocalization.Get(data.buttonText);

        if (data.UiAccent != null)
        {
            GameObject accent = Instantiate(data.UiAccent);
            accent.transform.SetParent(_accentHolder, false);
        }

        // With no friends (as when nobody is signed in) the list says so.
        _noFriends.SetActive(data.friendPool.Length == 0);
        _sendButton.interactable = data.friendPool.Length > 0;
        _friends.SetUp(data.friendPool, data.downloadImages, data.friendEnabledCheck);
    }

    public void Send()
    {
        if (IsAnimating)
        {
            return;
        }

        List<string> selected = _friends.Selected();
        if (selected.Count == 0)
        {
            return;
        }

        _sendButton.interactable = false;
        _data.onSelect(selected, sent =>
        {
            if (sent)
            {
                for (int i = 0; i < selected.Count; i++)
                {
                    MessageTimeGating.MessageSent(selected[i], _data.messageType);
                }
            }
            if (this == null)
            {
                return;
            }
            _sendButton.interactable = !sent;
            if (sent)
            {
                Close();
            }
        });
    }
}
