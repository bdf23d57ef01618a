/*
 * Creates a group conversation in two requests, each confirmed by an event. The service first
 * creates the group from the member ids; its tracking id is matched against the processed-stanza
 * id of incoming conversation events to learn the new conversation's remote id. Then name and
 * photo are sent for that id, and the conversation carried by the matching confirmation event is
 * emitted.
 */
using System;
using Quadevel.Core.Domain.Contacts;
using Quadevel.Core.Domain.Conversations;
using Functional.Maybe;
using UniRx;

namespace Quadevel.Core.Actions.Conversations
{
    public class CreateConversationGroup
    {
        readonly ConversationService conversationService;
        readonly IObservable<ConversationEvent> conversationObservable;

        public CreateConversationGroup(ConversationService conversationService,
                                       IObservable<ConversationEvent> conversationObservable)
        {
            this.conversationService = conversationService;
            this.conversationObservable = conversationObservable;
        }

        public IObservable<Conversation> Execute(string[] memberIds, string groupName, string photoUrl)
        {
            return SendGroupCreation(memberIds)
                .SelectMany(id => UpdateGroupNameNadPhoto(groupName, photoUrl, id));
        }

        IObservable<Conversation> UpdateGroupNameNadPhoto(string groupName, string photoUrl, string id)
        {
            return conversationService.UpdateConversationGroup(id, groupName, photoUrl)
                                      .SelectMany(trackingId => conversationObservable.First(ce => ce.GetStanzaProccesedId().Equals(trackingId)))
                                      .Select(e => e.GetConversation());
        }

        IObservable<string> SendGroupCreation(string[] memberIds)
        {
            return conversationService.CreateConversationGroup(memberIds)
                                      .SelectMany(trackingId => conversationObservable.First(ce => ce.GetStanzaProccesedId().Equals(trackingId))
                                                                                      .Select(e => e.GetConversation().RemoteId));
        }
    }
}
