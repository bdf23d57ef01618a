/*
 * Describes a change to the user's clan as an event type plus an optional clan id and conversation
 * id. Static factories build the new, leave and expel cases, while subclasses such as the created
 * and just-updated events call the protected constructor with their own type. The Is methods let
 * observers such as AlmeNix.ObserveClanEvents filter by type. Equality and hashing look only at
 * type and clan id.
 */
using System;

namespace Almenix.Core.Domain.Clans
{
    public class ClanEvent : IEquatable<ClanEvent>
    {
        private readonly ClanEventType eventType;
        private readonly string clanId;
        private readonly string clanConversationId;

        /// <summary>
        /// Protected, so outside code builds events through the factories or subclasses; id and
        /// conversation id default to null.
        /// </summary>
        protected ClanEvent(ClanEventType eventType, string clanId = null, string clanConversationId = null)
        {
            this.eventType = eventType;
            this.clanId = clanId;
            this.clanConversationId = clanConversationId;
        }

        public static ClanEvent BuildFromNewClan(string clanId, string clanConversationId)
        {
            return new ClanEvent(ClanEventType.NewClan, clanId, clanConversationId);
        }

        /// <summary>
        /// Leave and expel events carry no clan id, so all leave events compare equal to each
        /// other.
        /// </summary>
        public static ClanEvent BuildFromLeaveClan()
        {
            return new ClanEvent(ClanEventType.LeaveClan);
        }

        public static ClanEvent BuildFromExpelClan()
        {
            return new ClanEvent(ClanEventType.ExpelClan);
        }

        public bool IsNewClan()
        {
            return ClanEventType.NewClan.Equals(eventType);
        }

        public bool IsExpelClan()
        {
            return ClanEventType.ExpelClan.Equals(eventType);
        }

        public bool IsJustUpdatedClan()
        {
            return ClanEventType.JustUpdatedClan.Equals(eventType);
        }

        public bool IsLeaveClan()
        {
            return ClanEventType.LeaveClan.Equals(eventType);
        }

        public bool IsCreatedClan()
        {
            return ClanEventType.CreatedClan.Equals(eventType);
        }

        public string GetClanId()
        {
            return clanId;
        }

        public string GetConversationId()
        {
            return clanConversationId;
        }

        public bool Equals(ClanEvent other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // The conversation id is not compared, so two NewClan events with the same clan id but
            // different conversations count as equal.
            return eventType == other.eventType && string.Equals(clanId, other.clanId);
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
            // Exact type check, so a subclass event never equals a plain ClanEvent, even with the
            // same type and id.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((ClanEvent) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = (int) eventType;
                hashCode = (hashCode*397) ^ (clanId != null ? clanId.GetHashCode() : 0);
                return hashCode;
            }
        }

        public static bool operator ==(ClanEvent left, ClanEvent right)
        {
            // Static object.Equals handles null on either side, then calls the override above.
            return Equals(left, right);
        }

        public static bool operator !=(ClanEvent left, ClanEvent right)
        {
            return !Equals(left, right);
        }
    }
}
