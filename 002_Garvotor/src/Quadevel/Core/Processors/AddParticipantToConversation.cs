/*
 * Reacts to conversation-user-added events by adding the new user as a member of the matching
 * stored conversation. Start builds one pipeline for this. It filters the events, resolves the
 * target user locally or remotely, and wraps the contact as a Participant. It then finds the
 * conversation by remote id, adds the participant, saves the conversation and publishes a
 * participants-updated event. The subscription is returned inside a Stopable.
 */
using Quadevel.Core.Actions;
using Quadevel.Core.Domain.Contacts;
using Quadevel.Core.Domain.Conversations;
using Quadevel.Core.Domain.Events;
using UniRx;
using UniRx.Triggers;

namespace Quadevel.Core.Processors {

    public class AddParticipantToConversation : Startable {

        private readonly IObservable<Event> eventObservable;
        private readonly IConversationRepository conversationRepository;
        private readonly IContactService contactService;
        private readonly IObserver<ConversationEvent> conversationEventObserver;

        public AddParticipantToConversation(IObservable<Event> eventObservable,
            IConversationRepository conversationRepository,
            IContactService contactService,
            IObserver<ConversationEvent> conversationEventObserver) {
            this.eventObservable = eventObservable;
            this.conversationRepository = conversationRepository;
            this.contactService = contactService;
            this.conversationEventObserver = conversationEventObserver;
        }

        public Stopable Start() {
            // SubscribeOn moves the subscription onto the async-conversions scheduler. Each
            // SelectMany pairs the upstream item with its lookup result, for example the event's
            // ConversationId with the found contact. The event data is cast to
            // AddedConversationUserEventData. For each updated conversation, the save runs before
            // the participants update is published.
            return new Stopable(eventObservable
                .Where(e => e.IsFromConversationAdded())
                .SubscribeOn(Scheduler.DefaultSchedulers.AsyncConversions)
                .SelectMany(e => contactService.FindLocalOrRemote(((AddedConversationUserEventData)e.GetData()).TargetUser),
                    (@event, contact) => Participant.AsMember(contact, @event.ConversationId))
                .SelectMany(participant => conversationRepository.FindByRemoteId(participant.GetConversationId()),
                    (participant, conversation) => conversation.AddParticipant(participant))
                .Do(SaveConversation)
                .Do(PublishParticipantUpdate)
                .Subscribe());
        }

        // Keep apart save from Rx pipeline to expose Action behavior
        private void SaveConversation(Conversation conversation) {
            conversationRepository.Put(conversation);
        }

        private void PublishParticipantUpdate(Conversation conversation) {
            conversationEventObserver.OnNext(ConversationEvent.BuildFromParticipantsUpdated(conversation));
        }
    }
}
