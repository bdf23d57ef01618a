/*
 * Turns a parsed incoming message tag into a Message with type "text". It reads the id attribute,
 * the conversation id, the sender's id child and the body text; a missing sender or body child
 * leaves the default value.
 */
using System.Linq;
using Quadevel.Core.Domain.Ack;
using Quadevel.Core.Domain.Messages;
using Quadevel.Core.Infrastructure.XMPP;
using Functional.Maybe;

namespace Quadevel.Core.Infrastructure.Messages
{
    public static class MessageExtractor
    {
        public static Message Extract(TagDefinition tagDefinition)
        {
            var messageBuilder = new MessageBuilder()
                .MessageId(tagDefinition.GetAttribute("id"))
                .ConversationId(StanzaUtils.GetConversationId(tagDefinition))
                .Sender(tagDefinition.GetChild("sender").ToMaybe().Select(t => t.GetChild("id").Text).OrElseDefault())
                .Body(tagDefinition.GetChild("body").ToMaybe().Select(t => t.Text).OrElseDefault())
                .MessageType("text");

            // This runs only when a child in the ack namespace exists. The delivered time becomes
            // both the delivered and the created time, and the per-user received and read times
            // become dictionaries. UpdateStatus comes last so that it sees these timestamps. A
            // non-numeric time throws FormatException, and a repeated UserId makes ToDictionary
            // throw.
            tagDefinition.HasChildOfNamespace("com:garvotor:ack").ToMaybe().Where(n => n).Select(n => AckExtractor.Extract(tagDefinition.GetChild("ack")))
                .Do(ack => messageBuilder
                    .DeliveredAt(long.Parse(ack.Delivered))
                    .CreatedAt(long.Parse(ack.Delivered))
                    .ReceivedAt(ack.Received.ToDictionary(x => x.UserId, x => long.Parse(x.Time)))
                    .ReadAt(ack.Read.ToDictionary(x => x.UserId, x => long.Parse(x.Time)))
                    .UpdateStatus());
            return messageBuilder.Build();
        }
    }
}
