/*
 * Reacts to parsed stanzas that announce a new conversation by building a conversation from the
 * stanza's extras, the stored messages and the logged user, then storing it and publishing it.
 * Start moves work onto the AsyncConversions scheduler. Each matching event goes through the
 * builder, then MarkAsPinnedIfNeeded, then the repository Put, and finally
 * updateContactsInConversation, whose emitted conversation is pushed to the conversation event
 * observer. ExtractParticipants builds the participant list and chooses group or single handling
 * from the type string.
 */
using Quadevel.Core.Configurations;
using Quadevel.Core.Domain;
using Quadevel.Core.Domain.Contacts;
using Quadevel.Core.Domain.Conversations;
using Quadevel.Core.Domain.Messages;
using Quadevel.Core.Utils.Collections;
using System.Collections.Generic;
using System.Linq;
using Quadevel.Core.Actions;
using Quadevel.Core.Actions.Contacts;
using Functional.Maybe;
using UniRx;

namespace Quadevel.Core.Processors
{
    public class CreateConversationWhenServerResponseArrives : Startable
    {
        private readonly IObservable<StanzaParsedEvent> stanzaParseSubject;
        private readonly MessageRepository messageRepository;
        private readonly IObserver<ConversationEvent> conversationEventObserver;
        private readonly IConversationRepository conversationRepository;
        private readonly UpdateContactsInConversation updateContactsInConversation;
        
        public CreateConversationWhenServerResponseArrives(MessageRepository messageRepository, IObserver<ConversationEvent> conversationEventObserver, IConversationRepository conversationRepository, UpdateContactsInConversation updateContactsInConversation, IObservable<StanzaParsedEvent> stanzaParseSubject)
        {
            this.messageRepository = messageRepository;
            this.conversationEventObserver = conversationEventObserver;
            this.conversationRepository = conversationRepository;
            this.updateContactsInConversation = updateContactsInConversation;
            this.stanzaParseSubject = stanzaParseSubject;
        }

        public Stopable Start()
        {
            // Both the subscription and the handling of each event run on the AsyncConversions
            // scheduler. Events for which IsNewConversation is false are dropped before any
            // repository access.
            var sub = stanzaParseSubject
                    .SubscribeOn(Scheduler.DefaultSchedulers.AsyncConversions)
                    .ObserveOn(Scheduler.DefaultSchedulers.AsyncConversions)
                    .Where(e => e.IsNewConversation())
                    .Subscribe(e =>
                    {
                        // The remote id and type are read as plain strings. The photo URL, name
                        // and admins are Maybe values, and a missing photo URL or name becomes an
                        // empty string in the builder.
                        var id = e.GetExtraString("EXTRA_CONVERSATION_REMOTE_ID");
                        var type = e.GetExtraString("EXTRA_CONVERSATION_TYPE");
                        var photoUrl = e.GetExtraMaybe("EXTRA_CONVERSATION_URL");
                        var name = e.GetExtraMaybe("EXTRA_CONVERSATION_NAME");
                        var admins = e.GetExtraMaybe("EXTRA_CONVERSATION_ADMINS");
                        // The raw participants string serves as the tracking id, and the same
                        // string is split on commas to build the participants. The unread count
                        // leaves out messages sent by the logged user: 5 unread with 2 of them
                        // from that user gives 3. The last message and the unread messages are
                        // looked up by remote id, so messages already stored under that id are
                        // counted.
                        var conversation = new ConversationBuilder()
                            .TrackingId(e.GetExtraString("EXTRA_CONVERSATION_PARTICIPANTS"))
                            .RemoteId(id)
                            .CreationDate(DateTimeExtensions.ConvertToUnixTimestamp(System.DateTime.UtcNow))
                            .Type(type)
                            .PhotoUrl(photoUrl.OrElse(string.Empty))
                            .Name(name.OrElse(string.Empty))
                            .LastMessage(messageRepository.FindLastByConversationId(id))
                            .UnreadMessages(messageRepository.FindUnreadMessages(id).Count(m => !m.WasSentBy(Configuration.GetLoggedUser())))
                            .Participants(ExtractParticipants(type, admins, MapperUtils.GetCommaSeparatedStrings(e.GetExtraString("EXTRA_CONVERSATION_PARTICIPANTS")), id))
                            .Build();

                        // The pin is applied before Put, so both the stored copy and the published
                        // copy carry it.
                        var updatedConversation = MarkAsPinnedIfNeeded(conversation);
                        
                        conversationRepository.Put(updatedConversation);
                        // The event is raised only when updateContactsInConversation emits, and it
                        // uses the conversation that call emits. This inner subscription is not
                        // part of the returned Stopable.
                        updateContactsInConversation.Execute(updatedConversation, false)
                            .Subscribe((c) =>
                            {
                                conversationEventObserver.OnNext(ConversationEvent.BuildFromNewConversation(c));
                            });
                    });
            return new Stopable(sub);
        }

        /// <summary>
        /// Returns conversation.Pin() only when the configured pinned id equals this remote id.
        /// With no configured id, or a different one, the conversation comes back unchanged.
        /// </summary>
        private Conversation MarkAsPinnedIfNeeded(Conversation conversation)
        {
            return Configuration.PinnedConversationId
                .Where(value => value.Equals(conversation.RemoteId))
                .SelectOrElse(_ => conversation.Pin(), () => conversation);
        }

        /// <summary>
        /// Only the exact strings "GROUP" and "SINGLE" are handled, and any other type yields an
        /// empty list. For groups, the admins come from the comma-separated admins extra, or an
        /// empty list when that extra is absent.
        /// </summary>
        private static List<Participant> ExtractParticipants(string type, Maybe<string> admins, string[] participants, string id)
        {
            var list = new List<Participant>();
            if ("GROUP".Equals(type))
            {
                var adminsList = admins.Select(MapperUtils.GetCommaSeparatedStrings).OrElse(new string[0]).ToList();
                list = ExtractGroupParticipants(participants, adminsList, id);
            }   
            if ("SINGLE".Equals(type)){
                list = ExtractSingleParticipants(participants, id);
            }
            return list;
        }

        /// <summary>
        /// Every id becomes a member with a default contact, in input order, and duplicates are
        /// kept.
        /// </summary>
        private static List<Participant> ExtractSingleParticipants(IEnumerable<string> participants, string id)
        {
            return participants.Select(participantId => Participant.AsMember(Contact.GetDefaultContact(participantId), id)).ToList();
        }

        /// <summary>
        /// An id that matches an admins entry exactly becomes an admin, and all others become
        /// members. For example, participants a,b,c with admins b give member a, admin b, member c.
        /// Admins that are not among the participants are ignored.
        /// </summary>
        private static List<Participant> ExtractGroupParticipants(IEnumerable<string> participants,
            ICollection<string> admins, string id)
        {
            return participants.Select(participantId =>
                    admins.Contains(participantId) ? Participant.AsAdmin(Contact.GetDefaultContact(participantId), id) : Participant.AsMember(Contact.GetDefaultContact(participantId), id))
                .ToList();
        }
    }
}
