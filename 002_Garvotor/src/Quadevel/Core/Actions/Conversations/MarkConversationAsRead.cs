using System;
using System.Linq;
using Quadevel.Core.Actions.Messages;
using Quadevel.Core.Domain.Conversations;
using Quadevel.Core.Domain.Messages;
using UniRx;

namespace Quadevel.Core.Actions.Conversations
{
    /// <summary>
    /// Marks every unread message of the conversation as read, here and on the server, then
    /// clears the conversation's unread count and announces it updated.
    /// </summary>
    public class MarkConversationAsRead
    {
        private readonly MarkMessageAsRead markMessageAsRead;
        private readonly MessageRepository messageRepository;
        private readonly IObserver<ConversationEvent> conversationEventObserver;
        private readonly IConversationRepository conversationRepository;

        public MarkConversationAsRead(MarkMessageAsRead markMessageAsRead, MessageRepository messageRepository, IObserver<ConversationEvent> conversationEventObserver, IConversationRepository conversationRepository)
        {
            this.markMessageAsRead = markMessageAsRead;
            this.messageRepository = messageRepository;
            this.conversationEventObserver = conversationEventObserver;
            this.conversationRepository = conversationRepository;
        }

        public IObservable<Unit> Execute(string conversationId)
        {
            return messageRepository.FindUnreadMessages(conversationId)
                .Select(m => markMessageAsRead.Observe(m.MessageId))
                .Concat()
                .DefaultIfEmpty()
                .Last()
                .SelectMany(_ => conversationRepository.FindByRemoteId(conversationId).DefaultIfEmpty())
                .Do(conversation =>
                {
                    if (conversation != null && conversation.HasUnreadMessages())
                    {
                        var read = conversation.SetUnreadMessages(0);
                        conversationRepository.Put(read);
                        conversationEventObserver.OnNext(ConversationEvent.BuildFromConversationUpdated(read));
                    }
                })
                .AsUnitObservable();
        }
    }
}
