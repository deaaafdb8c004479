using System;

namespace ParseModule.LocalData {
    /// <summary>
    /// A message between players: its type ("Life", "Challenge", "UnlockRequest", "Ticket"), the data it
    /// carries and who sent it.
    /// </summary>
    [Serializable]
    public class Message {
        public string type;
        public string data;
        public string senderId;

        public Message() {
        }

        public Message(string type) : this(type, string.Empty) {
        }

        public Message(string type, string data) {
            this.type = type;
            this.data = data;
        }
    }
}
