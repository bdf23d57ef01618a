/*
 * Unwraps the state repository's optional draft: Nothing values are dropped, so a conversation
 * without a draft yields no value at all.
 */
using System;
using Quadevel.Core.Domain.Conversations;
using Functional.Maybe;
using UniRx;

namespace Quadevel.Core.Actions.Conversations
{
    /// <summary>
    /// The text left unsent in a conversation's input, if any.
    /// </summary>
    public class GetDraftByConversationId
    {
        private readonly IConversationStateRepository conversationStateRepository;

        public GetDraftByConversationId(IConversationStateRepository conversationStateRepository)
        {
            this.conversationStateRepository = conversationStateRepository;
        }

        public IObservable<string> Execute(string conversationId)
        {
            // A missing draft never reaches OnNext, so subscribers cannot tell it from one that
            // has not come yet.
            return conversationStateRepository.GetDraft(conversationId)
                .Where(draft => draft.HasValue)
                .Select(draft => draft.Value);
        }
    }
}
