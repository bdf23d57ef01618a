/*
 * Turns a parsed ack tag into an Ack domain object by reading attributes and child tags through
 * TagDefinition lookups. Missing optional parts become defaults instead of nulls: an empty
 * tracking id, an empty delivered time, no error, and empty received and read lists.
 */
using System.Collections.Generic;
using System.Linq;
using Quadevel.Core.Infrastructure.XMPP;
using Functional.Maybe;
using Quadevel.Core.Domain.Ack;

namespace Quadevel.Core.Infrastructure.Messages
{
    public class AckExtractor
    {
        private const string Error = "error";
        private const string MessageId = "messageId";
        private const string TrackingId = "trackingId";
        private const string UserId = "userId";
        private const string Delivered = "delivered";
        private const string Time = "time";
        private const string Received = "received";
        private const string Read = "read";
        private const string Errorcode = "code";

        public static Ack Extract(TagDefinition ackDefinition)
        {
            // The message id is passed through as read, with no fallback applied.
            var messageId = ackDefinition.GetAttribute(MessageId);
            var trackingId = ackDefinition.GetAttribute(TrackingId).ToMaybe().OrElse(string.Empty);
            var delivered = ackDefinition.GetChild(Delivered).ToMaybe()
                .Select(d => d.GetAttribute(Time)).OrElse(string.Empty);
            // The error stays wrapped as a Maybe, holding code and time only when an error child
            // exists.
            var error = ackDefinition.GetChild(Error).ToMaybe()
                .Select(e => new Ack.AckError(e.GetAttribute(Errorcode), e.GetAttribute(Time)));
            // Each matching child becomes one ACKData with its user id and time, so two received
            // children give two entries; a null child list becomes empty.
            var received = ackDefinition.GetChilds(Received).ToMaybe().OrElse(new List<TagDefinition>())
                .Select(rec => new Ack.ACKData(rec.GetAttribute(UserId), rec.GetAttribute(Time)))
                .ToList();
            var read = ackDefinition.GetChilds(Read).ToMaybe().OrElse(new List<TagDefinition>())
                .Select(rec => new Ack.ACKData(rec.GetAttribute(UserId), rec.GetAttribute(Time)))
                .ToList();
            return new Ack(messageId, trackingId, delivered, error, received, read);
        }
    }
}
