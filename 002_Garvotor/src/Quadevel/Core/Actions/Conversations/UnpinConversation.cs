using System;
using Quadevel.Core.Configurations;
using Quadevel.Core.Domain.Conversations;
using Quadevel.Core.Domain.Messages;
using Quadevel.Core.Domain.Sync;
using Functional.Maybe;
using UniRx;

namespace Quadevel.Core.Actions.Conversations
{
    /// <summary>
    /// Drops the pinned conversation (the user left it): it is announced deleted and removed here
    /// with its messages and paging state, and no conversation stays pinned.
    /// </summary>
    public class UnpinConversation
    {
        private readonly IConversationRepository conversationRepository;
        private readonly IObserver<ConversationEvent> conversationEventObserver;
        private readonly MessageRepository messageRepository;
        private readonly MoreRepository moreRepository;

        public UnpinConversation(IConversationRepository conversationRepository, IObserver<ConversationEvent> conversationEventObserver, MessageRepository messageRepository, MoreRepository moreRepository)
        {
            this.conversationRepository = conversationRepository;
            this.conversationEventObserver = conversationEventObserver;
            this.messageRepository = messageRepository;
            this.moreRepository = moreRepository;
        }

        public IObservable<Unit> Execute()
        {
            Maybe<string> pinned = Configuration.PinnedConversationId;
            Configuration.PinnedConversationId = Maybe<string>.Nothing;
            return pinned.SelectOrElse(conversationRepository.FindByRemoteId, Observable.Empty<Conversation>)
                .Do(conversation =>
                {
                    conversationEventObserver.OnNext(ConversationEvent.BuildFromConversationDeleted(conversation.ResetUnreadAndLastMessage()));
                    conversationRepository.Delete(conversation.RemoteId);
                    messageRepository.DeleteAllFor(conversation.RemoteId);
                    moreRepository.Delete(conversation.RemoteId);
                })
                .AsUnitObservable()
                .DefaultIfEmpty()
                .Last();
        }
    }
}
