/*
 * Lists the player's linked messages as slides. FetchMessages creates one slide per message and
 * keeps two parallel arrays, matched by index: the messages and their slide objects. A slide that
 * is accepted destroys itself, so its array entry reads as null afterwards. AcceptAll applies
 * every remaining slide, and Close refreshes the message indicator before closing.
 */
using System.Collections.Generic;
using ParseModule.LocalData;
using UnityEngine;

namespace UserInterface
{
    public class MessagesPopupControl : AnimatedPopupControl
    {
        [SerializeField]
        private Transform _contentHolder;

        private LinkedMessage[] _messages;
        private GameObject[] _messageObjs;

        /// <summary>
        /// Find all local messages and create slides for each
        /// </summary>
        public void FetchMessages()
        {
            LayoutMessages(SocialConduit.LinkedMessages);
        }

        private void LayoutMessages(List<LinkedMessage> messages)
        {
            _messages = messages.ToArray();
            // Both arrays share indices so each slide can be matched to its message. A null
            // messages list is not handled.
            _messageObjs = new GameObject[_messages.Length];

            for(int i = 0; i < messages.Count; i++)
            {
                LayoutMessage(messages[i], i);
            }
        }

        private void LayoutMessage(LinkedMessage linkedMessage, int index)
        {
            if(_contentHolder == null)
            {
                return;
            }

            MessageSlide.MessageSlideData data = MessageTypes.GetData(linkedMessage);

            _messageObjs[index] = MessageSlide.MessageSpawner.SpawnMessage(data, _contentHolder);
        }

        public override void Close()
        {
            if (IsAnimating)
            {
                return;
            }

            if(MessageIconListener.Instance != null)
            {
                // The indicator is refreshed with the count after any accepted messages were
                // removed.
                MessageIconListener.Instance.UpdateIndicator(SocialConduit.MessageCount);
            }

            base.Close();
        }

        private void SaveRemainingMessages()
        {
            if(_messages == null)
            {
                return;
            }

            List<Message> remainingMessages = new List<Message>();
            // Unity's equality treats destroyed slides as null, so only slides that were not
            // accepted are kept.
            for(int i = 0; i < _messageObjs.Length; i++)
            {
                if(_messageObjs[i] != null)
                {
                    //at this point, every object will be null if they were dismissed
                    remainingMessages.Add(_messages[i].message);
                }
            }

            SocialConduit.ReturnRetainedMessages(remainingMessages);
        }

        public void AcceptAll()
        {
            if(IsAnimating)
            {
                return;
            }

            // Each Apply removes its message and destroys its slide, so every live slide is
            // accepted once.
            for(int i = 0; i < _messageObjs.Length; i++)
            {
                if(_messageObjs[i] != null)
                {
                    MessageSlide.MessageSlideControl control = _messageObjs[i].GetComponent<MessageSlide.MessageSlideControl>();
                    control.Apply(true);
                }
            }
        }

        public void Okay()
        {
            if(IsAnimating)
            {
                return;
            }

            Close();
        }
    }
}
