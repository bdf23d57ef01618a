/*
 * Passes the conversation id to the message repository's Size and returns that observable
 * unchanged, so the count, its timing and any error are whatever the repository gives.
 */
using System;
using Quadevel.Core.Domain.Messages;
using UniRx;

namespace Quadevel.Core.Actions.Conversations
{
    /// <summary>
    /// How many messages of a conversation are stored.
    /// </summary>
    public class GetConversationSize
    {
        private readonly MessageRepository messageRepository;

        public GetConversationSize(MessageRepository messageRepository)
        {
            this.messageRepository = messageRepository;
        }

        public IObservable<long> Execute(string conversationId)
        {
            return messageRepository.Size(conversationId);
        }
    }
}
