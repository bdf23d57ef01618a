/*
 * Passes straight through to the repository.
 */
using System;
using System.Collections.Generic;
using Quadevel.Core.Domain.Messages;
using UniRx;

namespace Quadevel.Core.Actions.Conversations
{
    /// <summary>
    /// The newest page of stored messages of a conversation.
    /// </summary>
    public class GetConversationFirstPage
    {
        private readonly MessageRepository messageRepository;

        public GetConversationFirstPage(MessageRepository messageRepository)
        {
            this.messageRepository = messageRepository;
        }

        public IObservable<List<Message>> Execute(string conversationId)
        {
            // What counts as the first page, and its size, is decided by
            // MessageRepository.FindFirstConversationPage.
            return messageRepository.FindFirstConversationPage(conversationId);
        }
    }
}
