/*
 * Returns the stored conversation when one exists for the remote id. Otherwise it asks the server
 * and returns the first new or updated conversation event that carries that id.
 */
using System;
using Quadevel.Core.Domain.Conversations;
using UniRx;

namespace Quadevel.Core.Actions.Conversations
{
    /// <summary>
    /// The stored conversation with the given remote id; when none is stored it is asked of the
    /// server and the first new or updated conversation with that id is returned.
    /// </summary>
    public class GetConversation
    {
        private readonly ConversationService conversationService;
        private readonly IObservable<ConversationEvent> conversationObservable;
        private readonly IConversationRepository conversationRepository;

        public GetConversation(ConversationService conversationService, IObservable<ConversationEvent> conversationObservable, IConversationRepository conversationRepository)
        {
            this.conversationService = conversationService;
            this.conversationObservable = conversationObservable;
            this.conversationRepository = conversationRepository;
        }

        public IObservable<Conversation> Execute(string conversationId)
        {
            return conversationRepository.Exists(conversationId)
                .SelectMany(exists => exists ? conversationRepository.FindByRemoteId(conversationId) : RequestConversation(conversationId));
        }

        private IObservable<Conversation> RequestConversation(string conversationId)
        {
            // The wait is built and connected into a ReplaySubject before the request is sent. A
            // reply that arrives during or right after RequestConversation is therefore kept and
            // replayed to the caller's later subscription. First ends after one match, and errors
            // if the stream completes without one.
            var arrival = conversationObservable
                .Where(e => e.IsNewConversation() || e.IsConversationUpdated())
                .Select(e => e.GetConversation())
                .Where(c => conversationId.Equals(c.RemoteId))
                .First()
                .Multicast(new ReplaySubject<Conversation>());
            arrival.Connect();
            conversationService.RequestConversation(conversationId);
            return arrival;
        }
    }
}
