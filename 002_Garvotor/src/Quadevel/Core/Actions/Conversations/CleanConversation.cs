/*
 * Empties a stored conversation's last message, marks it permanent and saves it, and asks the
 * conversation service to delete the conversation.
 */
using System.Linq;
using Quadevel.Core.Domain.Conversations;
using Functional.Maybe;
using UniRx;

namespace Quadevel.Core.Actions.Conversations
{
    public class CleanConversation
    {
        readonly ConversationService conversationService;
        readonly IConversationRepository conversationRepository;

        public CleanConversation(ConversationService conversationService, IConversationRepository conversationRepository)
        {
            this.conversationService = conversationService;
            this.conversationRepository = conversationRepository;
        }

        public void Execute(string conversationId)
        {
            conversationRepository.FindByRemoteId(conversationId)
                                  .SubscribeOn(UniRx.Scheduler.DefaultSchedulers.AsyncConversions)
                                  .Finally(() => conversationService.DeleteConversation(conversationId))
                                 .Select(conversation => conversation.SetLastMessageEmpty())
                                 .Select(conversation => conversation.SetAsPermanent())
                                 .Subscribe(conversation => conversationRepository.Put(conversation));
        }
    }
}
