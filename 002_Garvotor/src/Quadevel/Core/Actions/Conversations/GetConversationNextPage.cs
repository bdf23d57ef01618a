/*
 * Reads the next local page of a conversation. Only when that page is short of the configured page
 * size, and the more-repository still reports pages, does it run GetNextRemotePage and then read
 * the same page again.
 */
using System;
using System.Collections.Generic;
using Quadevel.Core.Domain.Messages;
using Quadevel.Core.Domain.Sync;
using Quadevel.Core.Infrastructure.Events;
using UniRx;

namespace Quadevel.Core.Actions.Conversations
{
    /// <summary>
    /// The stored messages older than the given one. When fewer than a page are stored and the
    /// server holds more, its next page is fetched first and the stored ones are read again.
    /// </summary>
    public class GetConversationNextPage
    {
        private readonly MessageRepository messageRepository;
        private readonly GetNextRemotePage getNextRemotePage;
        private readonly MoreRepository moreRepository;
        private readonly IObservable<Unit> historyOkObservable;
        private readonly IQuadeVelEvents quadeVelEvents;

        public GetConversationNextPage(MessageRepository messageRepository, GetNextRemotePage getNextRemotePage, MoreRepository moreRepository, IObservable<Unit> historyOkObservable, IQuadeVelEvents quadeVelEvents)
        {
            this.messageRepository = messageRepository;
            this.getNextRemotePage = getNextRemotePage;
            this.moreRepository = moreRepository;
            this.historyOkObservable = historyOkObservable;
            this.quadeVelEvents = quadeVelEvents;
        }

        public IObservable<List<Message>> Execute(string conversationId, string messageId, int messagesSize)
        {
            // A page of exactly GetPageSize messages counts as full. DefaultIfEmpty followed by
            // Last makes the remote fetch yield one value even when GetNextRemotePage completes
            // empty, so the second read runs once the fetch completes. For example, with a page
            // size of 20 and 12 messages stored, the fetch runs, and the re-read can still return
            // fewer than 20.
            return messageRepository.FindNextConversationPage(conversationId, messageId)
                .SelectMany(page => page.Count >= Configurations.Configuration.GetPageSize() || !moreRepository.HasMorePages(conversationId)
                    ? Observable.Return(page)
                    : getNextRemotePage.Execute(conversationId)
                        .DefaultIfEmpty()
                        .Last()
                        .SelectMany(_ => messageRepository.FindNextConversationPage(conversationId, messageId)));
        }
    }
}
