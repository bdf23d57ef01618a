/*
 * Announces a message change by kind: new, user, remote-id update, new ack or delete. Each factory
 * fixes the kind through the private constructor, and the matching Is method compares the stored
 * name with its constant. Only the remote-id update carries an extra, the message's previous id.
 */
using Quadevel.Core.Configurations;
using System.Collections.Generic;

namespace Quadevel.Core.Domain.Messages
{
    public class MessageEvent
    {
        private readonly string eventName;
        private readonly Message message;
        private readonly IDictionary<string, string> extras = new Dictionary<string, string>();

        private const string NewMessage = "NEW_MESSAGE";
        private const string UserMessage = "USER_MESSAGE";
        private const string RemoteIdUpdate = "ACK_RECEIVED";
        private const string NewAck = "NEW_ACK";
        private const string DeleteMessage = "DELETE_MESSAGE";

        public const string TrackingIdExtra = "TRACKING_ID";

        private MessageEvent(string eventName, Message message)
        {
            this.eventName = eventName;
            this.message = message;
        }

        public static MessageEvent CreateEventForRemoteIdUpdate(Message message, string previousId)
        {
            return new MessageEvent(RemoteIdUpdate, message)
            {
                extras =
            {
                { TrackingIdExtra, previousId }
            }
            };
        }

        public static MessageEvent CreateEventForNewMessage(Message m)
        {
            return new MessageEvent(NewMessage, m);
        }

        public static MessageEvent CreateEventForUserMessage(Message m)
        {
            return new MessageEvent(UserMessage, m);
        }

        public static MessageEvent CreateEventForNewAck(Message message)
        {
            return new MessageEvent(NewAck, message);
        }

        public static MessageEvent CreateEventForDeleteMessage(Message message)
        {
            return new MessageEvent(DeleteMessage, message);
        }

        public Message GetMessage()
        {
            return message;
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

        public string GetExtra(string extraId)
        {
            // Events other than the remote-id update have no extras, so any lookup on them throws
            // KeyNotFoundException.
            return extras[extraId];
        }
    }
}
