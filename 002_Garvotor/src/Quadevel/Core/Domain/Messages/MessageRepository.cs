/*
 * Message storage per conversation: synchronous puts, deletes and lookups, optional first and last
 * messages as Maybe, and paged reads as observables.
 */
using System.Collections.Generic;
using UniRx;

namespace Quadevel.Core.Domain.Messages
{
    public interface MessageRepository : Repository
    {
        void Put(Message message);

        List<Message> FindAllByConversationId(string conversationId);

        List<Message> FindUnreadMessages(string conversationId);

        void Put(List<Message> messages);

        Functional.Maybe.Maybe<Message> FindLastByConversationId(string conversationId);

        Functional.Maybe.Maybe<Message> FindFirstByConversationId(string conversationId);

        Functional.Maybe.Maybe<Message> FindLastMessage();

        IObservable<Message> Find(string id);

        void Delete(string messageId);

        void DeleteAllFor(string conversationId);

        /// <summary>
        /// Unsent messages are listed across all conversations, since no conversation id is taken.
        /// </summary>
        List<Message> GetUnsentMessages();

        IObservable<long> Size(string conversationId);

        /// <summary>
        /// FindNextConversationPage takes a message id in addition to the conversation id, unlike
        /// FindFirstConversationPage.
        /// </summary>
        IObservable<List<Message>> FindNextConversationPage(string conversationId, string messageId);

        IObservable<List<Message>> FindFirstConversationPage(string conversationId);
    }
}
