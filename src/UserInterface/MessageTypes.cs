using I2.Loc;
using ParseModule;
using ParseModule.LocalData;
using UnityEngine;
using UserInterface.MessageSlide;
using UserInterface.System;

namespace UserInterface
{
    /// <summary>
    /// Turns a received message into what its inbox slide shows and does on accept, by message type.
    /// </summary>
    public static class MessageTypes
    {
        public static MessageSlideData GetData(LinkedMessage linkedMessage)
        {
            Message message = linkedMessage.message;
            string senderName = linkedMessage.sender != null ? linkedMessage.sender.Name : string.Empty;

            MessageSlideData data = new MessageSlideData
            {
                message = message,
                avatarId = message.senderId,
                title = ScriptLocalization.Get("MSG_" + message.type + "_Title"),
                // A type without a text term shows no text.
                text = string.Format(ScriptLocalization.Get("MSG_" + message.type + "_Text") ?? string.Empty, senderName),
                buttonText = "MSG_" + message.type + "_Button",
                icon = Resources.Load<GameObject>("MessageIcon_" + message.type)
            };

            switch (message.type)
            {
                case "Life":
                    // A friend's life is added to the player's lives.
                    data.onAccept = acceptAll => GameStateController.UpdateVirtualGoods(GameStateController.VirtualGoodType.Life, 1);
                    break;
                case "UnlockRequest":
                    // Accepting sends the friend a ticket for their roadblock.
                    data.onAccept = acceptAll => SocialConduit.SendMessage(message.senderId, new Message("Ticket"), null);
                    break;
                case "Ticket":
                    // A ticket counts the friend towards opening the current roadblock.
                    data.onAccept = acceptAll =>
                    {
                        if (!GameStateController.GameState.RbFriendIDs.Contains(message.senderId))
                            GameStateController.GameState.RbFriendIDs.Add(message.senderId);
                        UserController.Save(null, false, false);
                    };
                    break;
                case "Challenge":
                    // The challenged level is played at once; accepting everything only clears it.
                    data.onAccept = acceptAll =>
                    {
                        if (acceptAll)
                            return;
                        LevelData level = FileIO.Deserialize<LevelData>(message.data);
                        level.challenger = message.senderId;
                        StateMachine.LoadNewState(new GameState(level));
                    };
                    break;
                default:
                    data.onAccept = acceptAll => { };
                    break;
            }

            return data;
        }
    }
}
