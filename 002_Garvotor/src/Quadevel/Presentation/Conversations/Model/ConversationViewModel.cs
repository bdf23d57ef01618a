/*
 * Turns a Conversation domain object into a display-ready row for the conversation list, then
 * answers questions about it and orders rows. From picks the single or the group mapping: single
 * conversations take name, contact id and photo from the participant who is not the logged user,
 * while groups take them from the conversation itself. Equals and GetHashCode use every stored
 * property and compare Participants by list reference. CompareTo sorts the newest LastUpdate
 * first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quadevel.Core.Configurations;
using Quadevel.Core.Domain.Contacts;
using Quadevel.Core.Domain.Conversations;
using Quadevel.Core.Domain.Messages;
using Quadevel.Core.Utils.Extensions;
using Quadevel.Presentation.Chat.Model;
using Functional.Maybe;

namespace Quadevel.Presentation.Conversations.Model
{
    public class ConversationViewModel : IEquatable<ConversationViewModel>
    {
        public string Name { get; private set; }
        public string ContactId { get; private set; }
        public string ConversationType { get; private set; }
        public string PhotoUrl { get; private set; }
        public string Id { get; private set; }
        /// <summary>
        /// Private; used only by Equals, GetHashCode and ToString.
        /// </summary>
        private long CreationDate { get; set; }
        public int UnreadMessages { get; private set; }
        /// <summary>
        /// Private list behind membership checks, interlocutor lookup, contact refresh and the
        /// member count.
        /// </summary>
        private List<Participant> Participants { get; set; }
        public bool Permanent { get; private set; }
        public Maybe<MessageView> LastMessage { get; private set; }
        public long LastUpdate { get; private set; }
        public bool IsPinned { get; private set; }

        public static ConversationViewModel From(Conversation model)
        {
            // Branches on the domain model's own check, whereas IsSingle here tests the stored
            // ConversationType string.
            return model.IsSingle() ? FromSingle(model) : FromGroup(model);
        }

        /// <summary>
        /// Shared fallback that yields an empty string when a single conversation has no
        /// interlocutor contact.
        /// </summary>
        private static readonly Func<string> EmptyFunc = () => string.Empty;

        /// <summary>
        /// When no other participant exists, Name, ContactId and PhotoUrl become empty strings
        /// rather than null. LastUpdate is the last message's sent time, or the creation date when
        /// there is no last message.
        /// </summary>
        private static ConversationViewModel FromSingle(Conversation model)
        {
            var interlocutorContact = model
                .GetInterlocutor(Configuration.GetLoggedUser())
                .Select(p => p.GetContact());

            return new ConversationViewModel
            {
                ConversationType = model.ConversationType,
                Name = interlocutorContact.SelectOrElse(c => c.GetDisplayName(), EmptyFunc),
                ContactId = interlocutorContact.SelectOrElse(c => c.ContactId, EmptyFunc),
                PhotoUrl = interlocutorContact.SelectOrElse(c => c.Picture, EmptyFunc),
                CreationDate = model.CreationDate,
                Id = model.RemoteId,
                Participants = model.Participants,
                Permanent = model.Permanent,
                UnreadMessages = model.UnreadMessages,
                LastMessage = model.LastMessage.Select(MessageView.From),
                LastUpdate = model.LastMessage.SelectOrElse(m => m.GetSentAt(), () => model.CreationDate),
                IsPinned = model.Pinned
            };
        }

        /// <summary>
        /// ContactId stays null here; LastUpdate follows the last message or the creation date.
        /// </summary>
        private static ConversationViewModel FromGroup(Conversation model)
        {
            return new ConversationViewModel
            {
                ConversationType = model.ConversationType,
                Name = model.Name,
                PhotoUrl = model.PhotoUrl,
                CreationDate = model.CreationDate,
                Id = model.RemoteId,
                Participants = model.Participants,
                Permanent = model.Permanent,
                UnreadMessages = model.UnreadMessages,
                LastMessage = model.LastMessage.Select(MessageView.From),
                LastUpdate = model.LastMessage.SelectOrElse(m => m.GetSentAt(), () => model.CreationDate),
                IsPinned = model.Pinned,
            };
        }

        /// <summary>
        /// True when any participant's contact id equals userId; an empty list gives false.
        /// </summary>
        public bool ContainsUser(string userId)
        {
            return Participants.Any(p => p.GetContact().ContactId.Equals(userId));
        }

        /// <summary>
        /// Returns the first participant whose id differs from userId, so in a group this is just
        /// the first other member; Nothing when every participant matches or the list is empty.
        /// </summary>
        public Maybe<Participant> GetInterlocutor(string userId)
        {
            return Participants.FirstOrDefault(p => p.GetContactId() != userId).ToMaybe();
        }

        /// <summary>
        /// An exact, case-sensitive match; a null or any other value makes both IsSingle and
        /// IsGroup false.
        /// </summary>
        public bool IsSingle()
        {
            return "SINGLE".Equals(ConversationType);
        }

        public bool IsGroup()
        {
            return "GROUP".Equals(ConversationType);
        }

        /// <summary>
        /// Nothing for any non-single conversation and for a single one without an interlocutor;
        /// otherwise the interlocutor contact's friend flag.
        /// </summary>
        public Maybe<bool> IsFriend()
        {
            return IsSingle()
                ? GetInterlocutor(Configuration.GetLoggedUser())
                    .Select(p => p.GetContact().IsFriend().ToMaybe())
                : Maybe<bool>.Nothing;
        }

        /// <summary>
        /// Refreshes only the first participant with a matching contact id; with no match, nothing
        /// changes. The list reference stays the same, so the hash is unaffected.
        /// </summary>
        public void UpdateParticipant(Contact contact)
        {
            var participant = Participants.FirstMaybe(p => p.GetContact().ContactId.Equals(contact.ContactId));

            participant.Do(p => p.RefreshContact(contact));
        }

        public int GetTotalMembers()
        {
            return Participants.Count;
        }

        public bool Equals(ConversationViewModel other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Participants goes through object.Equals, which for a List is reference equality, so
            // equal contents held in different lists make the models unequal.
            return string.Equals(Name, other.Name) && string.Equals(ContactId, other.ContactId) &&
                   string.Equals(ConversationType, other.ConversationType) &&
                   string.Equals(PhotoUrl, other.PhotoUrl) && string.Equals(Id, other.Id) &&
                   CreationDate == other.CreationDate && UnreadMessages == other.UnreadMessages &&
                   Equals(Participants, other.Participants) && Permanent == other.Permanent &&
                   LastMessage.SameTo(other.LastMessage) && LastUpdate == other.LastUpdate &&
                   IsPinned == other.IsPinned;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // Requires the exact same runtime type, so a subclass instance never equals a base
            // instance.
            return obj.GetType() == GetType() && Equals((ConversationViewModel) obj);
        }

        public override int GetHashCode()
        {
            // unchecked lets the multiply-by-397 chain wrap on overflow instead of throwing in a
            // checked build.
            unchecked
            {
                var hashCode = Name != null ? Name.GetHashCode() : 0;
                hashCode = (hashCode * 397) ^ (ContactId != null ? ContactId.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (ConversationType != null ? ConversationType.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (PhotoUrl != null ? PhotoUrl.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (Id != null ? Id.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ CreationDate.GetHashCode();
                hashCode = (hashCode * 397) ^ UnreadMessages;
                hashCode = (hashCode * 397) ^ (Participants != null ? Participants.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ Permanent.GetHashCode();
                hashCode = (hashCode * 397) ^ LastMessage.GetHashCode();
                hashCode = (hashCode * 397) ^ LastUpdate.GetHashCode();
                hashCode = (hashCode * 397) ^ IsPinned.GetHashCode();
                return hashCode;
            }
        }

        /// <summary>
        /// The reversed comparison puts newer rows first: with this at 200 and other at 100, the
        /// call is 100.CompareTo(200), which is negative, so this sorts before other. A null other
        /// throws.
        /// </summary>
        public int CompareTo(ConversationViewModel other)
        {
            return other.LastUpdate.CompareTo(LastUpdate);
        }

        public override string ToString()
        {
            return $"Name: {Name}, Id: {Id}, CreationDate: {CreationDate}, IsPinned: {IsPinned}";
        }
    }
}
