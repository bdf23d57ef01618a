/*
 * Turns conversation requests into IQ stanzas sent through IqSender, and turns incoming
 * conversation and message-event stanzas back into parsed events and repository updates. Two
 * requested-repositories track work in flight. One is keyed by conversation remote id and filled
 * by RequestConversation; the other is keyed by contact id and filled by CreateConversationSingle.
 * When a conversation stanza arrives, ParseConversation publishes a StanzaParsedEvent, drops the
 * matching pending IQ and clears both markers, so a later request for the same id or contact is
 * sent again.
 */
using Quadevel.Core.Domain.Conversations;
using Quadevel.Core.Infrastructure.Conversations.db;
using Quadevel.Core.Domain.Contacts;
using Quadevel.Core.Configurations;
using Quadevel.Core.Domain;
using System.Collections.Generic;
using System.Linq;
using Quadevel.Core.Infrastructure.XMPP;
using Quadevel.Core.Domain.Proccessors;
using Quadevel.Core.Utils.Collections;
using Ubiety.Core.Iq;
using Quadevel.Core.Utils;
using Functional.Maybe;
using UniRx;

namespace Quadevel.Core.Infrastructure.Conversations.xmpp
{
    public class XMPPConversationService : ConversationService, StanzaProccessor
    {
        private readonly IConversationRepository conversationRepository;
        private readonly IObserver<ConversationEvent> conversationEventObserver;
        private readonly Subject<StanzaParsedEvent> stanzaParsedSubject;
        private readonly IRequestedRepository conversationsRequestedRepository;
        private readonly IRequestedRepository conversationsRequestedByContactRepository;
        private readonly IqSender iqSender;

        public XMPPConversationService(IConversationRepository conversationRepository,
            IRequestedRepository conversationsRequestedRepository,
            IRequestedRepository conversationsRequestedByContactRepository,
            IObserver<ConversationEvent> conversationEventObserver,
            IqSender iqSender, Subject<StanzaParsedEvent> stanzaParsedSubject)
        {
            this.conversationRepository = conversationRepository;
            this.conversationEventObserver = conversationEventObserver;
            this.conversationsRequestedRepository = conversationsRequestedRepository;
            this.conversationsRequestedByContactRepository = conversationsRequestedByContactRepository;
            this.iqSender = iqSender;
            this.stanzaParsedSubject = stanzaParsedSubject;
        }

        public bool IsConversationRequested(string conversationId)
        {
            return conversationsRequestedRepository.Contains(conversationId);
        }

        /// <summary>
        /// Builds and queues the IQ inside Observable.Start, so the work runs on the scheduler and
        /// the caller receives the IQ id as the single value. A reply carrying that id as its
        /// tracking id is what EvaluateAndRemoveIqAsPending later removes.
        /// </summary>
        public IObservable<string> CreateConversationGroup(string[] members)
        {
            return Observable.Start<string>(() =>
            {
                CreateConversationIq createConversationIq = CreateConversationIq.CreateGroup(members);
                iqSender.QueueAndSend(createConversationIq);
                return createConversationIq.Id;
            });
        }

        /// <summary>
        /// Nothing local changes here; in this class the stored conversation only changes when a
        /// "UG" event comes back through ProccessStanza.
        /// </summary>
        public IObservable<string> UpdateConversationGroup(string conversationId, string groupName, string photoUrl)
        {

            return Observable.Start<string>(() =>
            {
                Iq iq = UpdateGroupIQ.Create(conversationId, groupName, photoUrl);
                iqSender.QueueAndSend(iq);
                return iq.Id;
            });
        }

        public bool IsConversationRequestedOf(string contactId)
        {
            return conversationsRequestedByContactRepository.Contains(contactId);
        }

        /// <summary>
        /// The two checks are independent, so a stanza passing both is handled by both branches.
        /// The tracking id from the outer stanza is reused for the update event.
        /// </summary>
        public void ProccessStanza(TagDefinition stanza)
        {
            string trackingId = StanzaUtils.GetTrackingId(stanza);
            if (StanzaFilter.IsConversation(stanza))
            {
                MakeConversation(stanza);
            }
            if(StanzaFilter.IsMessageEvent(stanza))
            {
                TagDefinition eventTag = stanza.GetChild("event");
                string type = eventTag.GetAttribute("type");
                string remoteId = StanzaUtils.GetConversationId(stanza);
                // Event types other than "NG" and "UG" match no case and are ignored.
                switch (type)
                {
                    case "NG":
                        // Passes the event tag, not the stanza, so the conversation child and the
                        // tracking id are read from inside the event tag.
                        MakeConversation(eventTag);
                        break;
                    case "UG":
                        // Url and name are each applied only when the tag has that child, so a
                        // missing child keeps the stored value. If the lookup yields no
                        // conversation, nothing is stored or announced.
                        conversationRepository.FindByRemoteId(remoteId)
                            .SubscribeOn(Scheduler.DefaultSchedulers.AsyncConversions)
                            .Select(c => eventTag.HasChild("url") ? c.SetPhotoUrl(eventTag.GetChild("url").Text) : c)
                            .Select(c => eventTag.HasChild("name") ? c.SetName(eventTag.GetChild("name").Text) : c)
                            .Subscribe(c => {
                                conversationRepository.Put(c);
                                conversationEventObserver.OnNext(ConversationEvent.BuildFromConversationUpdated(c, trackingId));
                            });
                        break;
                }
            }
        }

        /// <summary>
        /// Accepts exactly the stanzas that ProccessStanza has a branch for.
        /// </summary>
        public bool Filter(TagDefinition stanza)
        {
            return StanzaFilter.IsConversation(stanza) || StanzaFilter.IsMessageEvent(stanza);
		}

        /// <summary>
        /// Requires a conversation child holding an id child; that id is the remote id later
        /// removed from the requested repository.
        /// </summary>
        private void MakeConversation(TagDefinition tagDefinition)
        {
            string trackingId = StanzaUtils.GetTrackingId(tagDefinition);
            TagDefinition conversationTag = tagDefinition.GetChild("conversation");
            string remoteId = conversationTag.GetChild("id").Text;

            ParseConversation(trackingId, remoteId, conversationTag);
        }

        /// <summary>
        /// Returns Nothing when the child is absent; ExtractString returns null in that case
        /// instead.
        /// </summary>
        private Maybe<string> ExtractMaybeString(string key, TagDefinition tagDefinition)
        {
            return tagDefinition.HasChild(key)
                ? tagDefinition.GetChild(key).Text.ToMaybe() 
                : Maybe<string>.Nothing;
        }
        
        private string ExtractString(string key, TagDefinition tagDefinition)
        {
            return tagDefinition.HasChild(key)
                ? tagDefinition.GetChild(key).Text
                : null;
        }

        private void ParseConversation(string trackingId, string remoteId, TagDefinition tagDefinition)
        {
			//Extract stanza components
            string type = ExtractString("type", tagDefinition);
            var url = ExtractMaybeString("url", tagDefinition);
            var name = ExtractMaybeString("name", tagDefinition);
            var admins = ExtractMaybeString("admins", tagDefinition);
            string users = ExtractString("users", tagDefinition);

            // Publishes before any cleanup; type and users are null when their children are
            // absent.
            stanzaParsedSubject.OnNext(StanzaParsedEvent.BuildForNewConversation(trackingId, remoteId, type, url, name, users, admins));

            // Clearing both the pending IQ and the requested marker lets RequestConversation send
            // a fresh query for this id later.
            EvaluateAndRemoveIqAsPending(trackingId);
            conversationsRequestedRepository.Delete(remoteId);

            // users is comma separated. For example, users "me,bob" with logged user "me" gives
            // "bob", whose single-conversation marker is removed. If no user differs from the
            // logged user, nothing is deleted.
            ExtractInterlocutor(MapperUtils.GetCommaSeparatedStrings(users)).Do(interlocutor =>
            {
                conversationsRequestedByContactRepository.Delete(interlocutor);
            });
		}

        private void EvaluateAndRemoveIqAsPending(string trackingId)
        {
            // A throwaway IQ that carries only the tracking id, used as the lookup key for
            // IqWasSent and Remove.
            Iq iq = new global::Ubiety.Core.Iq.Iq { Id = trackingId };
            if (iqSender.IqWasSent(iq))
            {
                iqSender.Remove(iq);
            }
        }

        private static Maybe<string> ExtractInterlocutor(IEnumerable<string> participants)
        {
            // We extract the other participant.
            return participants.FirstOrDefault(p => !p.Equals(Configuration.GetLoggedUser())).ToMaybe();
        }

        /// <summary>
        /// Marks the contact before sending, so IsConversationRequestedOf is true while the request
        /// is in flight; ParseConversation clears the mark through the interlocutor.
        /// </summary>
        public void CreateConversationSingle(Contact member)
        {
            string me = Configuration.GetLoggedUser();
            string[] participants = new string[] { me, member.ContactId };

            CreateConversationIq createConversationIq = CreateConversationIq.CreateSingle(participants);

            conversationsRequestedByContactRepository.Insert(member.ContactId);
            iqSender.QueueAndSend(createConversationIq);
        }

        /// <summary>
        /// Sends at most one query per remote id until ParseConversation deletes the marker;
        /// repeated calls are only logged.
        /// </summary>
        public void RequestConversation(string conversationRemoteId)
        {
            if (conversationsRequestedRepository.Contains(conversationRemoteId))
            {
                QuadeVelLog.Info(typeof(XMPPConversationService), "Conversation already requested: " + conversationRemoteId);
                return;
            }

            QueryConversationIq queryConversationIq = QueryConversationIq.Create(conversationRemoteId);

            conversationsRequestedRepository.Insert(conversationRemoteId);
            iqSender.QueueAndSend(queryConversationIq);
        }

        /// <summary>
        /// Only sends the request; no repository is changed here.
        /// </summary>
        public void DeleteConversation(string conversationId)
        {
            iqSender.QueueAndSend(DeleteConversationIq.CreateForRequest(conversationId));
        }
    }
}
