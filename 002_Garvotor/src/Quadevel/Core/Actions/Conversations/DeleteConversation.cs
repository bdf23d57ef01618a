/*
 * Deletes a stored conversation everywhere it is kept: it publishes a deletion event, removes the
 * conversation, its messages and its page state locally, and asks the service to delete it. The
 * conversation is looked up by remote id, and nothing happens when it is not stored. The work runs
 * only when the returned stream is subscribed, on the async scheduler.
 */
using System;
using Quadevel.Core.Domain.Conversations;
using Quadevel.Core.Domain.Messages;
using Quadevel.Core.Domain.Sync;
using Functional.Maybe;
using UniRx;

namespace Quadevel.Core.Actions.Conversations
{
    public class DeleteConversation
    {
        readonly ConversationService conversationService;
        readonly IObserver<ConversationEvent> conversationEventObserver;
        readonly IConversationRepository conversationRepository;
        readonly MessageRepository messageRepository;
        readonly MoreRepository moreRepository;
        
        public DeleteConversation(ConversationService conversationService,
                                  IConversationRepository conversationRepository,
                                  MessageRepository messageRepository,
                                  IObserver<ConversationEvent> conversationEventObserver,
                                  MoreRepository moreRepository)
        {
            this.moreRepository = moreRepository;
            this.conversationEventObserver = conversationEventObserver;
            this.messageRepository = messageRepository;
            this.conversationRepository = conversationRepository;
            this.conversationService = conversationService;
        }

        public IObservable<ConversationEvent> Execute(string conversationId)
        {
            return conversationRepository.FindByRemoteId(conversationId)
                                         .Select(conv => conv.ResetUnreadAndLastMessage())
                                         .Select(ConversationEvent.BuildFromConversationDeleted)
                                         .Do(conversationEventObserver.OnNext)
                                         .Do(e => conversationRepository.Delete(e.GetConversationId()))
                                         .Do(e => conversationService.DeleteConversation(e.GetConversationId()))
                                         .Do(e => messageRepository.DeleteAllFor(e.GetConversationId()))
                                         .Do(e => moreRepository.Delete(e.GetConversationId()))
                                         .SubscribeOn(UniRx.Scheduler.DefaultSchedulers.AsyncConversions);
        }
    }
}
