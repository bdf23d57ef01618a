/*
 * Stores every event that reports itself as a chat event in the EventRepository as it passes
 * through the event subject. The values from Put are discarded.
 */
using Quadevel.Core.Domain.Events;
using Quadevel.Core.Domain.Conversations.Events;
using Quadevel.Core.Actions;
using System;
using UniRx;

namespace Quadevel.Core.Processors
{
    public class SaveChatEvents : Startable
    {
        private readonly Subject<Event> eventObservable;
        private readonly EventRepository eventRepository;

        public SaveChatEvents(Subject<Event> eventObservable, EventRepository eventRepository)
        {
            this.eventObservable = eventObservable;
            this.eventRepository = eventRepository;
        }

        public Stopable Start()
        {
            // The empty Subscribe only keeps the chain alive. Without it, no Put would run.
            IDisposable subscribe = eventObservable.Where((Event ev) => ev.IsChatEvent())
                .SelectMany((Event chatEvent) => eventRepository.Put(chatEvent))
                .Subscribe();
            return new Stopable(subscribe);
        }
    }
}
