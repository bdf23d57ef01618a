/*
 * On every sync event, reads the configured pinned conversation id, fetches that conversation, and
 * makes sure it is stored and published as pinned. Sync events with no configured id are dropped.
 * The pinning runs as a side effect in Do, and the final Subscribe has no handlers.
 */
using Quadevel.Core.Actions.Conversations;
using Quadevel.Core.Configurations;
using Quadevel.Core.Domain.Conversations;
using Quadevel.Core.Domain.Sync;
using Quadevel.Core.Events;
using Quadevel.Core.Events.Params;
using Functional.Maybe;
using Quadevel.Core.Actions;
using UniRx;

namespace Quadevel.Core.Processors
{
    public class GetPinnedConversationWhenUserGetsConnection : Startable
    {
        private readonly IObservable<SyncEvent> syncObservable;
        private readonly GetConversation getConversation;
        private readonly IObserver<ConversationEvent> conversationEventObserver;
        private readonly IConversationRepository conversationRepository;
        
        public GetPinnedConversationWhenUserGetsConnection(IObservable<SyncEvent> syncObservable, IObserver<ConversationEvent> conversationEventObserver, GetConversation getConversation, IConversationRepository conversationRepository)
        {
            this.syncObservable = syncObservable;
            this.conversationEventObserver = conversationEventObserver;
            this.getConversation = getConversation;
            this.conversationRepository = conversationRepository;
        }

        public Stopable Start()
        {
            // The pinned id is read from Configuration at each sync event, so a changed setting
            // applies from the next sync. No scheduler is applied to this chain.
            var sub = syncObservable
                .Select(_ => Configuration.PinnedConversationId)
                .Where(MaybeSomethingNothingHelpers.IsSomething)
                .Select(maybe => maybe.Value)
                .SelectMany(conversationId => getConversation.Execute(conversationId))
                .Do(PinConversationIfNeeded)
                .Subscribe();
            
            return new Stopable(sub);
        }

        /// <summary>
        /// A conversation that is already pinned is left alone, with no write and no event, so
        /// repeated syncs do not publish it again. Otherwise the pinned result is stored first and
        /// then published as an updated conversation.
        /// </summary>
        private void PinConversationIfNeeded(Conversation conv)
        {
            if(conv.IsPinned()) 
                return;
            
            var updatedConv = conv.Pin();
            conversationRepository.Put(updatedConv);
            conversationEventObserver.OnNext(ConversationEvent.BuildFromConversationUpdated(updatedConv));
        }
    }
}
