using System;
using Quadevel.Core.Actions;
using Quadevel.Core.Configurations;
using Quadevel.Core.Domain.Conversations;
using Quadevel.Core.Domain.Messages;
using Functional.Maybe;
using UniRx;

namespace Quadevel.Core.Processors
{
    /// <summary>
    /// A message that arrives or is sent becomes its conversation's last message; one from
    /// another user that is still unread adds one to the conversation's unread count. The
    /// conversation is stored and announced updated. Messages of unknown conversations are left
    /// to RetrieveConversationWhenMessageOrphanArrives.
    /// </summary>
    public class UpdateConversationWhenNewMessageArrives : Startable
    {
        private readonly IObservable<MessageEvent> messageEventObservable;
        private readonly IConversationRepository conversationRepository;
        private readonly IObserver<ConversationEvent> conversationEventObserver;

        public UpdateConversationWhenNewMessageArrives(IObservable<MessageEvent> messageEventObservable, IConversationRepository conversationRepository, IObserver<ConversationEvent> conversationEventObserver)
        {
            this.messageEventObservable = messageEventObservable;
            this.conversationRepository = conversationRepository;
            this.conversationEventObserver = conversationEventObserver;
        }

        public Stopable Start()
        {
            return new Stopable(messageEventObservable
                .Where(e => e.IsFromNewMessage() || e.IsFromUserMessage())
                .Select(e => e.GetMessage())
                .SelectMany(message => conversationRepository.FindByRemoteId(message.ConversationId), (message, conversation) => Update(conversation, message))
                .Subscribe(conversation =>
                {
                    conversationRepository.Put(conversation);
                    conversationEventObserver.OnNext(ConversationEvent.BuildFromConversationUpdated(conversation));
                }));
        }

        private static Conversation Update(Conversation conversation, Message message)
        {
            Conversation updated = conversation.SetLastMessage(message.ToMaybe());
            bool unread = !message.WasSentBy(Configuration.GetLoggedUser()) && !message.IsRead();
            return unread ? updated.IncrementUnreads(1) : updated;
        }
    }
}
