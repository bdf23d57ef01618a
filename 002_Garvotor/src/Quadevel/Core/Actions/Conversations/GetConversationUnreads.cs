/*
 * Counts the stored conversations for which HasUnreadMessages holds and emits that one number:
 * three conversations with unreads give 3, however many messages each has.
 */
using System;
using System.Linq;
using Quadevel.Core.Domain.Conversations;
using UniRx;

namespace Quadevel.Core.Actions.Conversations
{
    /// <summary>
    /// How many stored conversations have unread messages.
    /// </summary>
    public class GetConversationUnreads
    {
        private readonly IConversationRepository conversationRepository;

        public GetConversationUnreads(IConversationRepository conversationRepository)
        {
            this.conversationRepository = conversationRepository;
        }

        public IObservable<int> Execute()
        {
            // Scheduler.Immediate runs FindAll and the count synchronously on the calling thread.
            return Observable.Start(() => conversationRepository.FindAll().Count(c => c.HasUnreadMessages()), Scheduler.Immediate);
        }
    }
}
