namespace Quadevel.Core.Domain.Events
{
    using Quadevel.Core.Domain.Messages.TextMessages;

    /// <summary>
    /// Event published for a text message; the private event name decides which IsFrom* check
    /// answers true, so only the factory methods can set it.
    /// </summary>
    public class MessageEvent
    {
        private const string NewMessage = "NEW_MESSAGE";
        private const string UserMessage = "USER_MESSAGE";
        private const string RemoteIdUpdate = "ACK_RECEIVED";
        private const string NewAck = "NEW_ACK";
        private const string DeleteMessage = "DELETE_MESSAGE";
        public const string TrackingIdExtra = "TRACKING_ID";

        private readonly string eventName;
        private readonly TextMessage textMessage;
        private readonly System.Collections.Generic.IDictionary<string, string> extras = new System.Collections.Generic.Dictionary<string, string>();

        private MessageEvent(string eventName, TextMessage textMessage)
        {
            this.eventName = eventName;
            this.textMessage = textMessage;
        }

        /// <summary>
        /// The previous id is stored under TrackingIdExtra so listeners can match the message they
        /// hold under its old id.
        /// </summary>
        public static MessageEvent CreateEventForRemoteIdUpdate(TextMessage textMessage, string previousId)
        {
            return new MessageEvent(RemoteIdUpdate, textMessage)
            {
                extras =
                {
                    { TrackingIdExtra, previousId }
                }
            };
        }

        public static MessageEvent CreateEventForNewMessage(TextMessage m)
        {
            return new MessageEvent(NewMessage, m);
        }

        public static MessageEvent CreateEventForUserMessage(TextMessage m)
        {
            return new MessageEvent(UserMessage, m);
        }

        public static MessageEvent CreateEventForNewAck(TextMessage textMessage)
        {
            return new MessageEvent(NewAck, textMessage);
        }

        public static MessageEvent CreateEventForDeleteMessage(TextMessage textMessage)
        {
            return new MessageEvent(DeleteMessage, textMessage);
        }

        public TextMessage GetMessage()
        {
            return textMessage;
        }

        public bool IsFromNewAck()
        {
            return NewAck.Equals(eventName);
        }

        public bool IsFromRemoteIdUpdate()
        {
            return RemoteIdUpdate.Equals(eventName);
        }

        public bool IsFromNewMessage()
        {
            return NewMessage.Equals(eventName);
        }

        public bool IsFromUserMessage()
        {
            return UserMessage.Equals(eventName);
        }

        public bool IsFromDeleteMessage()
        {
            return DeleteMessage.Equals(eventName);
        }

        /// <summary>
        /// Only remote id update events carry an extra; on any other event, or for an unknown key,
        /// the dictionary indexer throws KeyNotFoundException.
        /// </summary>
        public string GetExtra(string extraId)
        {
            return extras[extraId];
        }
    }
}
