/*
 * Keeps custom messages in a dictionary and exposes reads and writes as UniRx observables on the
 * immediate scheduler, so work runs on the calling thread. Put stores by an id-and-date key, the
 * Get overloads filter by conversation, and Close empties the store.
 */
using System.Collections.Generic;
using System.Linq;
using Quadevel.Core.Domain.Messages;
using UniRx;

namespace Quadevel.Core.Infrastructure.Messages
{
    public class InMemoryCustomMessageRepository : CustomMessageRepository
    {
        private readonly IScheduler scheduler = Scheduler.Immediate;

        private readonly Dictionary<string, CustomMessage> customMessages =
            new Dictionary<string, CustomMessage>();

        public IObservable<CustomMessage> Put(CustomMessage customMessage)
        {
            return Observable.Start(() =>
                            {
                                // Writing by indexer replaces any entry with the same key, so a
                                // second Put of a message with equal Id and Date overwrites the
                                // first.
                                customMessages[GetKey(customMessage)] = customMessage;
                                return customMessage;
                            }, scheduler);
        }

        public IObservable<List<CustomMessage>> Get(string conversationId, long maxLimit)
        {
            // The date bound is strict: with maxLimit 100, a message dated 99 is returned and one
            // dated 100 is not.
            return Observable.Return(customMessages.Values.Where(ev => ev.ConversationId.Equals(conversationId)
                                                                        && ev.Date < maxLimit), scheduler).Select
                (cus => cus.ToList()).DefaultIfEmpty(new List<CustomMessage>());
        }

        public IObservable<List<CustomMessage>> Get(string conversationId)
        {
            return Observable.Return(customMessages.Values.Where(ev => ev.ConversationId.Equals(conversationId)), scheduler).Select
                (cus => cus.ToList()).DefaultIfEmpty(new List<CustomMessage>());
        }

        public void Close()
        {
            customMessages.Clear();
        }

        private static string GetKey(CustomMessage customMessage)
        {
            return customMessage.Id + customMessage.Date;
        }
    }
}
