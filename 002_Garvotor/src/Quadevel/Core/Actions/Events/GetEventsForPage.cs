using System;
using System.Collections.Generic;
using Quadevel.Core.Domain.Conversations.Events;
using Quadevel.Core.Domain.Events;
using UniRx;

namespace Quadevel.Core.Actions.Events
{
    /// <summary>
    /// The chat events of a conversation to show among its messages: all of them, or those of a
    /// page older than the given date.
    /// </summary>
    public class GetEventsForPage
    {
        private readonly EventRepository eventRepository;

        public GetEventsForPage(EventRepository eventRepository)
        {
            this.eventRepository = eventRepository;
        }

        public IObservable<List<Event>> Execute(string conversationId)
        {
            return eventRepository.GetPage(conversationId);
        }

        public IObservable<List<Event>> Execute(string conversationId, long date)
        {
            return eventRepository.GetPage(conversationId, date);
        }
    }
}
