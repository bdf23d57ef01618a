/*
 * Asks the service to delete a stored one-to-one conversation that has no messages and is not
 * permanent, emitting Unit for each conversation checked.
 */
using System;
using Quadevel.Core.Domain.Conversations;
using Quadevel.Core.Domain.Messages;
using Functional.Maybe;
using UniRx;

namespace Quadevel.Core.Actions.Conversations
{
    public class DeleteSingleConversationIfEmpty
    {
        readonly ConversationService conversationService;
        readonly MessageRepository messageRepository;
        readonly IConversationRepository conversationRepository;

        public DeleteSingleConversationIfEmpty(ConversationService conversationService, MessageRepository messageRepository, IConversationRepository conversationRepository)
        {
            this.conversationService = conversationService;
            this.messageRepository = messageRepository;
            this.conversationRepository = conversationRepository;
        }

        public virtual IObservable<Unit> Execute(string conversationId)
        {
            // The result selector gets both the conversation and its message count; a group, a
            // permanent conversation or one with any message is kept, and nothing is emitted when
            // no conversation is stored under the id.
            return conversationRepository.FindByRemoteId(conversationId).SelectMany(c => messageRepository.Size(conversationId), (c, size) =>
            {
                if (c.IsSingle() && !c.Permanent && size == 0)
                    conversationService.DeleteConversation(conversationId);
                return Unit.Default;
            });
        }
    }
}
