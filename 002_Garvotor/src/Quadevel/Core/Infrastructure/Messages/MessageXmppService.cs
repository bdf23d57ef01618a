/*
 * Links XMPP traffic to the message domain. Incoming chat stanzas are extracted into Messages and
 * pushed to the shared subject. Sending and marking as read go out through the static
 * StanzaSender, while delete requests go as an IQ through the IqSender. When a send throws
 * CanNotSendStanzaException, the error is logged and swallowed, so callers get no failure signal.
 */
using Quadevel.Core.Configurations;
using Quadevel.Core.Domain.Messages;
using Quadevel.Core.Domain.Proccessors;
using Quadevel.Core.Infrastructure.XMPP;
using Quadevel.Core.Infrastructure.XMPP.IQs;
using Quadevel.Core.Utils;
using UniRx;
using static Quadevel.Core.Infrastructure.XMPP.StanzaSender;

namespace Quadevel.Core.Infrastructure.Messages
{
    public class MessageXmppService : IMessageService, StanzaProccessor
    {
        /// <summary>
        /// Shared with subscribers; OnNext delivers each extracted message on the thread that
        /// processes the stanza.
        /// </summary>
        private readonly Subject<Message> messagePublishSubject;
        private readonly IqSender         iqSender;

        public MessageXmppService(Subject<Message> messagePublishSubject, IqSender iqSender)
        {
            this.messagePublishSubject = messagePublishSubject;
            this.iqSender              = iqSender;
        }

        /// <summary>
        /// Doesn't check Filter itself, so it expects a stanza that has already passed the
        /// chat-message test.
        /// </summary>
        public void ProccessStanza(TagDefinition stanza)
        {
            var message = MessageExtractor.Extract(stanza);
            messagePublishSubject.OnNext(message);
        }

        public bool Filter(TagDefinition stanza)
        {
            return StanzaFilter.IsChatMessage(stanza);
        }

        public void SendMessage(Message message)
        {
            try
            {
                Send(MessageStanza.Create(message, XmppConfiguration.Endpoint));
            }
            catch (CanNotSendStanzaException)
            {
                QuadeVelLog.Info(this, "Can not send Message");
            }
        }

        public void DeleteMessage(string conversationId, string messageId)
        {
            try
            {
                iqSender.QueueAndSend(DeleteMessageIQ.CreateForRequest(conversationId, messageId));
            }
            catch (CanNotSendStanzaException)
            {
                QuadeVelLog.Info(this, "Can not send Delete Message Request");
            }
        }

        public void MarkAsRead(string conversationId, string messageId)
        {
            try
            {
                Send(MessageStanza.Read(conversationId, messageId));
            }
            catch (CanNotSendStanzaException)
            {
                QuadeVelLog.Info(this,"Can not send Set Message as Read");
            }
        }
    }
}
