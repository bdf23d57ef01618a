/*
 * Stores conversation events in memory, keyed by id plus data, and returns a conversation's events
 * as lists. Every observable uses the immediate scheduler, so the work runs synchronously on
 * subscribe.
 */
using System.Collections.Generic;
using System.Linq;
using Quadevel.Core.Domain.Conversations.Events;
using Quadevel.Core.Domain.Events;
using UniRx;

namespace Quadevel.Core.Infrastructure.Conversations.inmemory
{
    public class InMemoryEventRepository : EventRepository
    {
        private readonly Dictionary<string, Event> events = new Dictionary<string, Event>();
        private readonly IScheduler scheduler = Scheduler.Immediate;
        
        public IObservable<Unit> Put(Event chatEvent)
        {
            return Observable.Start(() =>
                                         {
                                             string key = GetKey(chatEvent);
                                             // The first event stored with a key wins; later Puts
                                             // with the same key are ignored, not replaced.
                                             if (!events.ContainsKey(key))
                                             {
                                                 events.Add(key, chatEvent);
                                             }
                                         }, 
                scheduler);
        }

        public IObservable<List<Event>> GetPage(string conversationId, long maxLimit)
        {
            // Keeps only events dated strictly before maxLimit; an event dated exactly maxLimit is
            // excluded. There is no count limit, and the order follows the dictionary's
            // enumeration.
            return Observable.Return(events.Values.Where(ev => ev.ConversationId.Equals(conversationId) && ev.GetDate() < maxLimit), scheduler)
            .Select(enumerable => enumerable.ToList())
            .DefaultIfEmpty(new List<Event>());
        }
        
        public IObservable<List<Event>> GetPage(string conversationId)
        {
            // Returns every stored event for the conversation, with no date bound.
            return Observable.Return(events.Values.Where(ev => ev.ConversationId.Equals(conversationId)), scheduler)
            .Select(enumerable => enumerable.ToList())
            .DefaultIfEmpty(new List<Event>());
        }

        public void Close()
        {
            events.Clear();
        }

        private static string GetKey(Event @event)
        {
            // Example: id "e1" and data "hi" give the key "e1hi".
            return @event.GetId() + @event.GetData();
        }
    }
}
