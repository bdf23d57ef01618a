using System;
using Quadevel.Presentation.Conversations.Model;
using UniRx;

namespace Quadevel.Core.Actions.Conversations
{
    /// <summary>
    /// The conversation with the given remote id, as the chat screen shows it.
    /// </summary>
    public class GetConversationViewModel
    {
        private readonly GetConversation getConversation;

        public GetConversationViewModel(GetConversation getConversation)
        {
            this.getConversation = getConversation;
        }

        public IObservable<ConversationViewModel> Execute(string conversationId)
        {
            return getConversation.Execute(conversationId).Select(ConversationViewModel.From);
        }
    }
}
