/*
 * Decides whether older messages of a conversation may still be requested, emitting one Unit when
 * they may and completing empty when they may not.
 */
using System;
using Quadevel.Core.Domain.Conversations;
using Quadevel.Core.Domain.Messages;
using Quadevel.Core.Domain.Sync;
using Functional.Maybe;
using UniRx;

namespace Quadevel.Core.Actions.Conversations
{
    public class CanAskMorePages
    {
        const long FirstPageItemCount = 0;
        readonly MessageRepository messageRepository;
        readonly MoreRepository moreRepository;

        public CanAskMorePages(MessageRepository messageRepository, MoreRepository moreRepository)
        {
            this.messageRepository = messageRepository;
            this.moreRepository = moreRepository;
        }

        public IObservable<Unit> Execute(string conversationId, string messageId)
        {
            // Paging is allowed when the more-repository reports more pages, or when messageId is
            // not the first stored message; a conversation with no stored messages also counts as
            // allowed.
            if (moreRepository.HasMorePages(conversationId) || 
                messageRepository.FindFirstByConversationId(conversationId).SelectOrElse(firstMessage => firstMessage.MessageId != messageId, () => true))
                return Observable.ReturnUnit();
            return Observable.Empty<Unit>(Scheduler.Immediate);
        }
    }
}
