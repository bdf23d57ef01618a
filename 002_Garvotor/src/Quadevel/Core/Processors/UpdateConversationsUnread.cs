using System;
using Quadevel.Core.Actions;
using Quadevel.Core.Domain.Conversations;
using Quadevel.Core.Domain.Events;
using UniRx;

namespace Quadevel.Core.Processors
{
    /// <summary>
    /// Keeps the set of conversations with unread messages as conversations change, and after
    /// each change tells how many there are: on the badge stream and as a badge update event.
    /// </summary>
    public class UpdateConversationsUnread : Startable
    {
        private readonly IObservable<ConversationEvent> conversationObservable;
        private readonly IConversationStateRepository conversationStateRepository;
        private readonly IObserver<QuadeVelEvent> eventObserver;
        private readonly IObserver<int> unreadBadgeObserver;
        private readonly IConversationRepository conversationRepository;

        public UpdateConversationsUnread(IObservable<ConversationEvent> conversationObservable, IConversationStateRepository conversationStateRepository, IObserver<QuadeVelEvent> eventObserver, IObserver<int> unreadBadgeObserver, IConversationRepository conversationRepository)
        {
            this.conversationObservable = conversationObservable;
            this.conversationStateRepository = conversationStateRepository;
            this.eventObserver = eventObserver;
            this.unreadBadgeObserver = unreadBadgeObserver;
            this.conversationRepository = conversationRepository;
        }

        public Stopable Start()
        {
            return new Stopable(conversationObservable
                .SelectMany(e => IsUnread(e)
                    ? conversationStateRepository.PutUnreadConversation(e.GetConversationId())
                    : conversationStateRepository.RemoveUnreadConversation(e.GetConversationId()))
                .Subscribe(_ =>
                {
                    int unreadConversations = conversationStateRepository.GetUnreadConversationsCount();
                    unreadBadgeObserver.OnNext(unreadConversations);
                    eventObserver.OnNext(QuadeVelEvent.BuildForBadgeUpdate(unreadConversations.ToString()));
                }));
        }

        private bool IsUnread(ConversationEvent e)
        {
            return !e.IsConversationDeleted() && e.GetConversation().HasUnreadMessages();
        }
    }
}
