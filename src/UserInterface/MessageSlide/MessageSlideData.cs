using System;
using ParseModule.LocalData;
using UnityEngine;

namespace UserInterface.MessageSlide
{
    /// <summary>
    /// What one inbox slide shows and does: its texts, picture or sender avatar, icon, button term and
    /// the action run on accept (given whether all are being accepted at once).
    /// </summary>
    public class MessageSlideData
    {
        public Message message;
        public string title;
        public string text;
        public string buttonText;
        public Sprite pic;
        public string avatarId;
        public GameObject icon;
        public Action<bool> onAccept;
    }
}
