/*
 * Returns every stored conversation as a stream, in the order the repository's FindAll gives them,
 * through the no-argument IFuncObservable form.
 */
using System;
using Quadevel.Core.Domain.Conversations;
using UniRx;

namespace Quadevel.Core.Actions.Conversations
{
    public class GetAllConversations : IFuncObservable<Conversation>
    {
        readonly IConversationRepository conversationRepository;

        public GetAllConversations(IConversationRepository conversationRepository)
        {
            this.conversationRepository = conversationRepository;
        }

        public IObservable<Conversation> Execute()
        {
            return conversationRepository.FindAll().ToObservable();
        }
    }
}
