/*
 * Reacts to delete-message events by removing the stored message and refreshing its conversation.
 * Events of type DeleteMessage are reduced to their data, and the message is looked up by id. When
 * a conversation matches the message's conversation id, the message is deleted, the conversation's
 * last message is recomputed from what remains, and the conversation is saved and announced as
 * updated. The Stopable returned by Start holds the outer subscription.
 */
using Quadevel.Core.Domain.Conversations;
using Quadevel.Core.Domain.Events;
using Quadevel.Core.Domain.Messages;
using System;
using UniRx;
using Quadevel.Core.Actions;

namespace Quadevel.Core.Processors
{
    public class OnMessageDeleteArrives : Startable
    {
        private readonly IObservable<Event> eventObservable;
        private readonly IConversationRepository conversationRepository;
        private readonly MessageRepository messagesRepository;
        private readonly IObserver<ConversationEvent> conversationEventObserver;

        public OnMessageDeleteArrives(IObservable<Event> eventObservable, IConversationRepository conversationRepository, MessageRepository messagesRepository,
            IObserver<ConversationEvent> conversationEventObserver)
        {
            this.eventObservable = eventObservable;
            this.conversationRepository = conversationRepository;
            this.messagesRepository = messagesRepository;
            this.conversationEventObserver = conversationEventObserver;
        }

        public Stopable Start()
        {
            // The Cast expects every DeleteMessage event to carry DeleteMessageEventData; any
            // other data type raises an error that ends the stream. If Find yields no message, the
            // event is dropped.
            IDisposable fromToRead = eventObservable.SubscribeOn(Scheduler.DefaultSchedulers.AsyncConversions)
                .Where((Event e) => EventType.DeleteMessage.Equals(e.GetEventType()))
                .Select((Event e) => e.GetData())
                .Cast<EventData, DeleteMessageEventData>()
                .SelectMany((DeleteMessageEventData data) => messagesRepository.Find(data.MessageId))
                .Subscribe((Message message) => {
                    // The last message is recomputed after the delete runs, so it cannot be
                    // the deleted message.
                    conversationRepository.FindByRemoteId(message.ConversationId)
                        // Deletion only happens inside the conversation stream; if no
                        // conversation matches, the message stays stored.
                        .Do((Conversation c) => messagesRepository.Delete(message.MessageId))
                        .Select((Conversation c) => c.SetLastMessage(messagesRepository.FindLastByConversationId(c.RemoteId)))
                        .Do(SaveConversation)
                        .Subscribe((Conversation c) =>
                        {
                            // This is emitted only after Put, so listeners that read the
                            // repository see the saved last message.
                            conversationEventObserver.OnNext(ConversationEvent.BuildFromConversationUpdated(c));
                        });
                });
            return new Stopable(fromToRead);
        }

        private void SaveConversation(Conversation conversation)
        {
            conversationRepository.Put(conversation);
        }
    }
}
