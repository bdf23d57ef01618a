using System;
using Quadevel.Core.Configurations;
using Quadevel.Core.Domain.Conversations;
using Quadevel.Core.Domain.Sync;
using Functional.Maybe;
using UniRx;

namespace Quadevel.Core.Actions.Conversations
{
    /// <summary>
    /// Makes the conversation the pinned one: it is fetched (from the server when not stored),
    /// stored pinned and announced updated, and the server is asked for what changed in it.
    /// </summary>
    public class PinAndSyncConversation
    {
        private readonly GetConversation getConversation;
        private readonly ISyncService syncService;
        private readonly MoreRepository moreRepository;
        private readonly IObserver<ConversationEvent> conversationEventObserver;
        private readonly IConversationRepository conversationRepository;

        public PinAndSyncConversation(GetConversation getConversation, ISyncService syncService, MoreRepository moreRepository, IObserver<ConversationEvent> conversationEventObserver, IConversationRepository conversationRepository)
        {
            this.getConversation = getConversation;
            this.syncService = syncService;
            this.moreRepository = moreRepository;
            this.conversationEventObserver = conversationEventObserver;
            this.conversationRepository = conversationRepository;
        }

        public IObservable<Conversation> Execute(string conversationId)
        {
            Configuration.PinnedConversationId = conversationId.ToMaybe();
            return getConversation.Execute(conversationId)
                .Select(conversation => conversation.IsPinned() ? conversation : conversation.Pin())
                .Do(conversation =>
                {
                    conversationRepository.Put(conversation);
                    conversationEventObserver.OnNext(ConversationEvent.BuildFromConversationUpdated(conversation));
                    syncService.SendSync(conversation.LastMessage.SelectOrElse(m => m.GetSentAt(), () => conversation.CreationDate));
                });
        }
    }
}
