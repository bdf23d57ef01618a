using System;
using System.Linq;
using Quadevel.Core.Actions;
using Quadevel.Core.Domain.Ack;
using Quadevel.Core.Domain.Messages;
using UniRx;

namespace Quadevel.Core.Processors
{
    /// <summary>
    /// The server acknowledges a sent message under the id the client gave it (its tracking id)
    /// and names the id it keeps: the stored message takes the server's id, its delivery, receipt
    /// and read times, and the change is announced. An ack with an error changes nothing.
    /// </summary>
    public class UpdateMessageWhenAckArrives : Startable
    {
        private readonly IObservable<Ack> ackObservable;
        private readonly MessageRepository messageRepository;
        private readonly IObserver<MessageEvent> messageEventObserver;

        public UpdateMessageWhenAckArrives(IObservable<Ack> ackObservable, MessageRepository messageRepository, IObserver<MessageEvent> messageEventObserver)
        {
            this.ackObservable = ackObservable;
            this.messageRepository = messageRepository;
            this.messageEventObserver = messageEventObserver;
        }

        public Stopable Start()
        {
            return new Stopable(ackObservable
                .Where(ack => !ack.HasError())
                .SelectMany(ack => messageRepository.Find(string.IsNullOrEmpty(ack.TrackingId) ? ack.MessageId : ack.TrackingId), (ack, message) => new { ack, message })
                .Subscribe(found => Update(found.message, found.ack)));
        }

        private void Update(Message message, Ack ack)
        {
            string previousId = message.MessageId;
            bool idChanged = !string.IsNullOrEmpty(ack.MessageId) && ack.MessageId != previousId;
            Message updated = idChanged ? message.SetMessageId(ack.MessageId) : message;
            if (ack.HasBeenDelivered())
            {
                updated = updated.SetDeliveredAt(long.Parse(ack.Delivered));
            }
            foreach (Ack.ACKData received in ack.Received)
            {
                updated.ReceivedAt[received.UserId] = long.Parse(received.Time);
            }
            if (ack.HasReaders())
            {
                var readAt = updated.ReadAt.ToDictionary(r => r.Key, r => r.Value);
                foreach (Ack.ACKData read in ack.Read)
                {
                    readAt[read.UserId] = long.Parse(read.Time);
                }
                updated = updated.SetReadAt(readAt);
            }
            if (idChanged)
            {
                messageRepository.Delete(previousId);
            }
            messageRepository.Put(updated);
            messageEventObserver.OnNext(idChanged
                ? MessageEvent.CreateEventForRemoteIdUpdate(updated, previousId)
                : MessageEvent.CreateEventForNewAck(updated));
        }
    }
}
