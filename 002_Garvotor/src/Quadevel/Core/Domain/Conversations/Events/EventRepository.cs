/*
 * Event storage per conversation: put one event, or read a page of events with or without a
 * maxLimit.
 */
using System.Collections.Generic;
using Quadevel.Core.Domain.Events;
using UniRx;

namespace Quadevel.Core.Domain.Conversations.Events
{
    public interface EventRepository : Repository
    {
        IObservable<Unit> Put(Event chatEvent);

        IObservable<List<Event>> GetPage(string conversationId, long maxLimit);

        IObservable<List<Event>> GetPage(string conversationId);
    }
}
