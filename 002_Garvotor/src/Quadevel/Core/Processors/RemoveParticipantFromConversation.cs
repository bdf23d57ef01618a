/*
 * Removes a user from a stored conversation when an event says that user must be removed. The
 * event's conversation id is looked up, the target user named in the event data is removed, and
 * the returned conversation is written back. Nothing is emitted downstream.
 */
using Quadevel.Core.Domain.Conversations;
using Quadevel.Core.Domain.Events;
using Quadevel.Core.Actions;
using System;
using UniRx;

namespace Quadevel.Core.Processors
{
    public class RemoveParticipantFromConversation : Startable
    {
        private readonly IObservable<Event> eventObservable;
        private readonly IConversationRepository conversationRepository;

        public RemoveParticipantFromConversation(IObservable<Event> eventObservable, IConversationRepository conversationRepository)
        {
            this.eventObservable = eventObservable;
            this.conversationRepository = conversationRepository;
        }

        public Stopable Start()
        {
            // The SelectMany result selector pairs each found conversation with the event that led
            // to it, so RemoveParticipant gets both. An event whose conversation is not found
            // produces nothing.
            IDisposable removeParticipant = eventObservable
                .Where((Event e) => e.IsFromUserNeedsToBeRemoved())
                .SubscribeOn(Scheduler.DefaultSchedulers.AsyncConversions)
                .SelectMany((Event ev) => conversationRepository.FindByRemoteId(ev.ConversationId), (Event e, Conversation conversation) => RemoveParticipant(e, conversation))
                .Do(SaveConversation)
                .Subscribe();
            return new Stopable(removeParticipant);
        }

        private static Conversation RemoveParticipant(Event @event, Conversation conversation)
        {
            // This assumes the event data is RemovedUserEventData; any other type throws here and
            // ends the stream.
            string targetUser = ((RemovedUserEventData)@event.Data).TargetUser;
            return conversation.RemoveParticipant(targetUser);
        }

        private void SaveConversation(Conversation conversation)
        {
            conversationRepository.Put(conversation);
        }
    }
}
