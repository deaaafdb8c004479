using System;

namespace ParseModule.LocalData {
    /// <summary>
    /// A message between players: its type ("Life", "Challenge", "UnlockRequest", "Ticket"), the data it
    /// carries, who sent it to whom and when.
    /// </summary>
    [Serializable]
    public class Message {
        public string id;
        public string type;
        public string data;
        public string senderId;
        public string recipientId;
        public DateTime sent;

        public Message() {
        }

        public Message(string type) : this(type, string.Empty) {
        }

        public Message(string type, string data) {
            this.type = type;
            this.data = data;
            sent = DateTime.UtcNow;
        }
    }
}
