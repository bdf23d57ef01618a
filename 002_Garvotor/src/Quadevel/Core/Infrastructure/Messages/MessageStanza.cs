/*
 * XMPP message stanza with static factories for outgoing traffic. Each factory addresses the
 * stanza to "conversationId@server". Create takes the server from the caller and copies the
 * message's own id, text and chat type into the stanza. Composing, Paused and Active generate a
 * fresh id and carry one chat-state child with no body. Read adds only an ack child holding a read
 * marker.
 */
using System.Xml;
using Quadevel.Core.Configurations;
using Quadevel.Core.Domain.Messages;
using Ubiety.Common;
using Ubiety.Core;
using Ubiety.Infrastructure.Attributes;
using Ubiety.Registries;

namespace Quadevel.Core.Infrastructure.Messages
{
    [XmppTag("message", "jabber:client", typeof(MessageStanza))]
    public class MessageStanza : Stanza
    {
        public const  string Tag       = "message";

        public MessageStanza() : base(string.Empty, new XmlQualifiedName(Tag, "jabber:client"))
        {
        }

        /// <summary>
        /// The getter parses the "type" attribute into the enum, and the setter writes the enum
        /// name in lower case, so chat becomes "chat".
        /// </summary>
        public MessageType MessageType
        {
            get { return this.GetEnumAttribute<MessageType>("type"); }
            set { SetAttribute("type", value.ToString().ToLower()); }
        }

        /// <summary>
        /// A plain property that isn't written to the XML by itself; only CreateTask copies it into
        /// a body child, so changing Body after Create leaves the stanza unchanged.
        /// </summary>
        public string Body { get; set; }

        public static MessageStanza Create(Message message, string server)
        {
            var messageStanza = new MessageStanza
            {
                Id = message.MessageId, 
                To = string.Format("{0}@{1}", message.ConversationId, server),
                MessageType = MessageType.chat,
                Body = message.Body
            };
            
            // Must run after the initializer has set Body, because it copies the current Body into
            // the body child.
            messageStanza.CreateTask();
            
            return messageStanza;
        }

        public static MessageStanza Composing(string conversationId)
        {
            var messageStanza = new MessageStanza();
            messageStanza.Id = messageStanza.GetNextId();
            messageStanza.To = string.Format("{0}@{1}", conversationId, XmppConfiguration.Endpoint);
            messageStanza.MessageType = MessageType.chat;

            messageStanza.AddChildTag(TagRegistry.GetTag<GenericTag>("composing", "http://jabber.org/protocol/chatstates"));

            return messageStanza;
        }
        
        public static MessageStanza Paused(string conversationId)
        {
            var messageStanza = new MessageStanza();
            messageStanza.Id = messageStanza.GetNextId();
            messageStanza.To = string.Format("{0}@{1}", conversationId, XmppConfiguration.Endpoint);
            messageStanza.MessageType = MessageType.chat;

            messageStanza.AddChildTag(TagRegistry.GetTag<GenericTag>("paused", "http://jabber.org/protocol/chatstates"));

            return messageStanza;
        }

        public static MessageStanza Active(string conversationId)
        {
            var messageStanza = new MessageStanza();
            messageStanza.Id = messageStanza.GetNextId();
            messageStanza.To = string.Format("{0}@{1}", conversationId, XmppConfiguration.Endpoint);
            messageStanza.MessageType = MessageType.chat;

            messageStanza.AddChildTag(TagRegistry.GetTag<GenericTag>("active", "http://jabber.org/protocol/chatstates"));
            return messageStanza;
        }

        /// <summary>
        /// Unlike the chat-state factories, this sets neither Id nor the type attribute.
        /// </summary>
        public static MessageStanza Read(string conversationId, string messageId)
        {
            var messageStanza = new MessageStanza
            {
                To = string.Format("{0}@{1}", conversationId, XmppConfiguration.Endpoint)
            };
            messageStanza.AddChildTag(GenericAckTag(messageId));
            return messageStanza;
        }

        /// <summary>
        /// Builds an ack element carrying a messageId attribute and an empty read child, in the
        /// same ack namespace that MessageExtractor checks for on incoming messages.
        /// </summary>
        private static GenericTag GenericAckTag(string messageId)
        {
            var ack = TagRegistry.GetTag<GenericTag>("ack", "com:garvotor:ack");
            ack.SetAttribute("messageId", messageId);
            ack.AddChildTag(TagRegistry.GetTag<GenericTag>("read", "com:garvotor:ack"));
            return ack;
        }

        void CreateTask()
        {
            var body = TagRegistry.GetTag<GenericTag>("body", "jabber:client");
            body.InnerText = Body;
            AddChildTag(body);
        }
    }
}
