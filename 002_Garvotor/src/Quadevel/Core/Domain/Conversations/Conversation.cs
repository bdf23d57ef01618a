using System;
using System.Collections.Generic;
using System.Linq;
using Quadevel.Core.Domain.Contacts;
using Quadevel.Core.Domain.Messages;
using Quadevel.Core.Utils.Extensions;
using Functional.Maybe;

namespace Quadevel.Core.Domain.Conversations
{
    /// <summary>
    /// Changes never modify this instance; each one returns a Copy. The copy still shares the same
    /// Participants list, so adding or removing a participant also changes the original and any
    /// other copies.
    /// </summary>
    public class Conversation
    {
        public const string SINGLE = "SINGLE";
        public const string GROUP = "GROUP";

        public Conversation(
            string conversationType,
            string photoUrl,
            string trackingId,
            string remoteId,
            long creationDate,
            int unreadMessages,
            Maybe<Message> lastMessage,
            List<Participant> participants,
            bool permanent,
            string name ,
            bool pinned
        )
        {
            ConversationType = conversationType;
            PhotoUrl = photoUrl;
            TrackingId = trackingId;
            RemoteId = remoteId;
            CreationDate = creationDate;
            UnreadMessages = unreadMessages;
            LastMessage = lastMessage;
            Participants = participants;
            Permanent = permanent;
            Name = name;
            Pinned = pinned;
        }
        
        public string ConversationType { get; private set; }
        public string PhotoUrl { get; private set; }
        public string TrackingId { get; private set; }
        public string RemoteId { get; private set; }
        public long CreationDate { get; private set; }
        public int UnreadMessages { get; private set; }
        public Maybe<Message> LastMessage { get; private set; }
        public List<Participant> Participants { get; private set; }
        public bool Permanent { get; private set; }
        public bool Pinned { get; private set; }
        public string Name { get; private set; }
        
        /// <summary>
        /// Uses RemoteId once it is set, and otherwise TrackingId.
        /// </summary>
        public string GetSafeId()
        {
            return String.IsNullOrEmpty(RemoteId) ? TrackingId : RemoteId;
        }
        
        public bool ContainsUser(string userId)
        {
            return Participants.Select(p => p.GetContactId()).Any(id => id.Equals(userId));
        }
        
        public bool IsSingle()
        {
            return SINGLE.Equals(ConversationType);
        }
        
        public bool IsGroup()
        {
            return GROUP.Equals(ConversationType);
        }
        
        /// <summary>
        /// Returns the first participant who is not userId. In a group that is an arbitrary member,
        /// and Nothing when everyone has that id.
        /// </summary>
        public Maybe<Participant> GetInterlocutor(string userId)
        {
            return Participants.FirstOrDefault(p => p.GetContactId() != userId).ToMaybe();
        }

        public bool HasUnreadMessages()
        {
            return UnreadMessages > 0;
        }
        
        public Conversation UpdateContact(Contact contact)
        {
            // A null contact, or one who is not a participant, returns this same instance instead
            // of a copy.
            if (contact == null || !Participants.Any(contact.ContactId))
            {
                return this;
            }

            var copy = Copy();
            // RefreshContact acts on the participant object shared with the original, so the
            // original conversation sees the change too.
            copy.Participants.GetById(contact.ContactId)
                .Do(p => p.RefreshContact(contact));
            return copy;
        }
        
        public Conversation SetAsPermanent()
        {
            var copy = Copy();
            copy.Permanent = true;
            return copy;
        }
        
        public Conversation Pin()
        {
            var copy = Copy();
            copy.Pinned = true;
            return copy;
        }

        public Conversation SetLastMessage(Maybe<Message> message)
        {
            var copy = Copy();
            copy.LastMessage = message;
            return copy;
        }

        public Conversation SetLastMessageEmpty()
        {
            var copy = Copy();
            copy.LastMessage = Maybe<Message>.Nothing;
            return copy;
        }

        public Conversation AddParticipant(Participant participant)
        {
            var copy = Copy();
            if (copy.Participants == null)
            {
                copy.Participants = new List<Participant>();
            }
            
            copy.Participants.Add(participant);
            return copy;
        }
        
        public Conversation RemoveParticipant(string userId)
        {
            var copy = Copy();
            copy.Participants.RemoveAll(p => p.GetContactId().Equals(userId));
            return copy;
        }        

        public Conversation SetUnreadMessages(int count)
        {
            var copy = Copy();
            copy.UnreadMessages = count;
            return copy;
        }
        
        public Conversation ResetUnreadAndLastMessage()
        {
            var copy = Copy();
            copy.UnreadMessages = 0;
            copy.LastMessage = Maybe<Message>.Nothing;
            return copy;
        }

        /// <summary>
        /// Adds to the current count; a negative value lowers it, with no check against going below
        /// zero.
        /// </summary>
        public Conversation IncrementUnreads(int unreads)
        {
            var copy = Copy();
            copy.UnreadMessages = copy.UnreadMessages + unreads;
            return copy;
        }
        
        public Conversation SetPhotoUrl(string photoUrl)
        {
            var copy = Copy();
            copy.PhotoUrl = photoUrl;
            return copy;
        }
        
        public Conversation SetName(string name)
        {
            var copy = Copy();
            copy.Name = name;
            return copy;
        }
        
        /// <summary>
        /// A shallow copy: the same Participants list and the same LastMessage are passed on.
        /// </summary>
        private Conversation Copy()
        {
            return new Conversation(
                ConversationType, 
                PhotoUrl,
                TrackingId,
                RemoteId,
                CreationDate,
                UnreadMessages,
                LastMessage,
                Participants,
                Permanent,
                Name,
                Pinned
            );
        }

        public override string ToString() {
            return $"[Conversation: Name={Name}, ConversationType={ConversationType}, ThumbnailPath={PhotoUrl}, TrackingId={TrackingId}, RemoteId={RemoteId}, CreationDate={CreationDate}, UnreadMessages={UnreadMessages}, LastMessage={LastMessage}, Participants={Participants}, Permanent={Permanent}, Pinned={Pinned}]";
        }

        public bool IsPinned()
        {
            return Pinned;
        }
    }
}
