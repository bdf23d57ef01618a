using System;
using Quadevel.Core.Domain.Conversations;
using UniRx;

namespace Quadevel.Core.Actions.Conversations
{
    /// <summary>
    /// Keeps the text left unsent in a conversation's input.
    /// </summary>
    public class SaveDraftByConversationId
    {
        private readonly IConversationStateRepository conversationStateRepository;

        public SaveDraftByConversationId(IConversationStateRepository conversationStateRepository)
        {
            this.conversationStateRepository = conversationStateRepository;
        }

        public IObservable<Unit> Execute(string conversationId, string draft)
        {
            return Observable.Start(() => conversationStateRepository.PutDraft(conversationId, draft), Scheduler.Immediate);
        }
    }
}
