/*
 * Displays one leaderboard row from a MiniScoreData and lets its button send that row's message,
 * limited per person and message type by MessageTimeGating. Init fills the texts, hides the button
 * on the player's own row, enables it only when the daily gate allows, and fetches the avatar
 * asynchronously. Press disables the button at once, then either hands the person's id to
 * actionOverride or sends the message and records the send time on success. Both callbacks check
 * this == null, since Unity's equality reports a destroyed row as null before they run.
 */
using ParseModule.LocalData;
using SocialModule;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One row of a small leaderboard. Its button sends the row's message to that person, once a day.
/// </summary>
public class MiniScoreControl : MonoBehaviour
{
    [SerializeField]
    private Text _nameText;
    [SerializeField]
    private Text _positionText;
    [SerializeField]
    private Text _scoreText;
    [SerializeField]
    private Image _avatar;
    [SerializeField]
    private Button _button;
    [SerializeField]
    private Image _buttonIcon;

    public MiniScoreData Data { get; private set; }

    public bool Interactable
    {
        get { return _button.interactable; }
        set { _button.interactable = value; }
    }

    public void Init(MiniScoreData data)
    {
        Data = data;
        _nameText.text = data.name;
        _positionText.text = data.position.ToString();
        _scoreText.text = data.score.ToString();
        if (data.spriteOverride != null)
        {
            _buttonIcon.sprite = data.spriteOverride;
        }

        // The player's own row has no button.
        bool self = data.person.Id == SocialNetwork.Service.UserId;
        _button.gameObject.SetActive(!self);
        // False for the player's own row, or when this message type went to this person less than
        // a day ago.
        Interactable = !self && MessageTimeGating.CanSendMessage(data.person.Id, data.messageType);

        SocialNetwork.Service.RetrieveProfilePicture(data.person.Id, (result, pic) =>
        {
            if (this == null)
            {
                return;
            }
            if (result.Succeeded)
            {
                _avatar.sprite = SpriteTools.SpriteFromTexture(pic);
            }
        });
    }

    public void Press()
    {
        if (!Interactable)
        {
            return;
        }
        // Disabled before sending, so a second press while the send is pending returns early.
        Interactable = false;

        if (Data.actionOverride != null)
        {
            // No send time is recorded on this path and the button stays disabled.
            Data.actionOverride(Data.person.Id);
            return;
        }

        SocialConduit.SendMessage(Data.person.Id, new Message(Data.messageType), sent =>
        {
            if (sent)
            {
                // Recorded before the destroyed check, so the gate still holds if the row is gone.
                MessageTimeGating.MessageSent(Data.person.Id, Data.messageType);
            }
            if (this == null)
            {
                return;
            }
            // Enabled again only when the send failed, so the player can retry.
            Interactable = !sent;
        });
    }
}
