using SocialModule;

namespace ParseModule.LocalData {
    /// <summary>
    /// A received message joined with the friend who sent it; sender is null when the sender is not
    /// among the friends.
    /// </summary>
    public class LinkedMessage {
        public Message message;
        public ISocialUser sender;

        public LinkedMessage(Message message, ISocialUser sender) {
            this.message = message;
            this.sender = sender;
        }
    }
}
