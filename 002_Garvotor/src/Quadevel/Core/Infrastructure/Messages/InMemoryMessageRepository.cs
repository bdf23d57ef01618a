/*
 * Keeps chat messages in an in-memory dictionary cache keyed by message id and answers
 * conversation queries over them. Each conversation query first filters all cached messages by
 * conversation id, then sorts or filters further, usually by CreatedAt. The methods that return
 * observables do their work on the immediate scheduler, so results are produced on the calling
 * thread. Close empties the whole cache.
 */
using System.Collections.Generic;
using System.Linq;
using Quadevel.Core.Configurations;
using Quadevel.Core.Domain.Messages;
using Quadevel.Core.Infrastructure.Daos;
using Quadevel.Core.Utils.Extensions;
using Functional.Maybe;
using UniRx;

namespace Quadevel.Core.Infrastructure.Messages
{
    public class InMemoryMessageRepository : DictionaryCacheDao<string, Message>, MessageRepository
    {
        public InMemoryMessageRepository()
        {
        }

        protected override string GetKey(Message value)
        {
            return value.MessageId;
        }
        
        public void Put(Message message)
        {
            Insert(message);
        }

        /// <summary>
        /// Calls Equals on each stored message's ConversationId, so every cached message must have
        /// a non-null ConversationId or this throws a NullReferenceException.
        /// </summary>
        public List<Message> FindAllByConversationId(string conversationId)
        {
            return GetAll().Where(msg => msg.ConversationId.Equals(conversationId)).ToList();
        }

        public List<Message> FindUnreadMessages(string conversationId)
        {
            return FindAllByConversationId(conversationId).Where(m => !m.IsRead()).ToList();
        }

        public void Put(List<Message> messages)
        {
            messages.ForEach(Put);
        }

        /// <summary>
        /// Sorts newest first and takes the head; for CreatedAt values 10, 30 and 20 it returns the
        /// message at 30. An empty conversation yields Nothing.
        /// </summary>
        public Maybe<Message> FindLastByConversationId(string conversationId)
        {
            List<Message> filteredSorted = FindAllByConversationId(conversationId)
                .OrderByDescending(m => m.CreatedAt)
                .ToList();
            
            return filteredSorted.Count > 0
                ? filteredSorted.First().ToMaybe()
                : Maybe<Message>.Nothing;
        }

        /// <summary>
        /// Uses the same newest-first sort but takes the tail, so it returns the oldest message;
        /// for 10, 30 and 20 it returns the one at 10.
        /// </summary>
        public Maybe<Message> FindFirstByConversationId(string conversationId)
        {
            List<Message> filteredSorted = FindAllByConversationId(conversationId)
                .OrderByDescending(m => m.CreatedAt)
                .ToList();
            
            return filteredSorted.Count > 0
                ? filteredSorted.LastOrDefault().ToMaybe()
                : Maybe<Message>.Nothing;
        }

        /// <summary>
        /// Searches across every conversation. LastUpdateGreaterThan compares in reverse, so the
        /// most recently updated message sorts to index 0.
        /// </summary>
        public Maybe<Message> FindLastMessage()
        {
            var sortedMessages = GetAll().SortAndReturn(MessageRepositoryUtils.LastUpdateGreaterThan);
            return sortedMessages.Count > 0
                ? sortedMessages.ElementAt(0).ToMaybe()
                : Maybe<Message>.Nothing;
        }

        /// <summary>
        /// Emits the cached message and completes, or completes with no value when the id is
        /// unknown.
        /// </summary>
        public IObservable<Message> Find(string id)
        {
            return Get(id).SelectOrElse(m => Observable.Return(m, Scheduler.Immediate),
                () => Observable.Empty<Message>(Scheduler.Immediate));
        }

        public void DeleteAllFor(string conversationId)
        {
            foreach (var message in GetAll())
            {
                if (message.ConversationId.Equals(conversationId))
                {
                    Delete(message.MessageId);
                }
            }
        }

        public List<Message> GetUnsentMessages()
        {
            // Only Waiting counts as unsent; other statuses are excluded.
            return GetAll().Where(msg => msg.Status.Equals(MessageStatus.Waiting)).ToList();
        }

        public IObservable<long> Size(string conversationId)
        {
            return Observable.Return((long) FindAllByConversationId(conversationId).LongCount(), Scheduler.Immediate);
        }

        /// <summary>
        /// Pages backwards from an anchor message. If the anchor id isn't cached, the result is an
        /// empty list. Otherwise it takes the conversation's messages created strictly before the
        /// anchor, newest first, up to the page size. For example, with the anchor at 50, messages
        /// at 10, 20, 40, 50 and 60, and a page size of 2, it yields 40 and then 20.
        /// </summary>
        public IObservable<List<Message>> FindNextConversationPage(string conversationId, string messageId)
        {
            return Observable.Start(() => Get(messageId)
                .SelectOrElse(GetMessages, ()=> new List<Message>()), Scheduler.Immediate);

            List<Message> GetMessages(Message msgParam)
            {
                var wasCreatedBeforeTheMsg = FindAllByConversationId(conversationId)
                    .Where(msg => msg.CreatedAt < msgParam.CreatedAt)
                    .SortAndReturn(MessageRepositoryUtils.CreatedAtGreaterThan);
                var size = Configuration.GetPageSize();
                var page = wasCreatedBeforeTheMsg
                    .Take(size);
            
                return page.ToList();
            }
        }
        
        /// <summary>
        /// Returns the newest MinHistorySize messages of the conversation, newest first; a
        /// non-positive size gives an empty list.
        /// </summary>
        public IObservable<List<Message>> FindFirstConversationPage(string conversationId)
        {
            return Observable.Start(() =>
            {
                var minHistorySize = Configuration.MinHistorySize();

                return FindAllByConversationId(conversationId)
                    .SortAndReturn(MessageRepositoryUtils.CreatedAtGreaterThan)
                    .Take(minHistorySize)
                    .ToList();
            }, Scheduler.Immediate);
        }

        public void Close()
        {
            Dictionary.Clear();
        }
    }
}
