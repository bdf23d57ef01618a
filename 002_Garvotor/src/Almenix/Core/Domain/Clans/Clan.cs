/*
 * Models a clan and its member list. It answers questions about a member's role, name and 1-based
 * position, and removes members by returning a new clan through RemoveMember. Equality and hashing
 * compare every field except Score and treat Members as an unordered collection matched by Id.
 * Copy and the copy constructor differ: the constructor builds a new member list, while Copy
 * shares the same list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Almenix.Core.Domain.Countries;
using Almenix.Core.Infrastructure.Clans;
using Commons.Extensions;
using Functional.Maybe;

namespace Almenix.Core.Domain.Clans
{
    public class Clan : IEquatable<Clan>
    {
        public string Id { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string ConversationId { get; set; }
        public Emblem Emblem { get; set; }
        public ClanType ClanType { get; set; }
        public Country Location { get; set; }
        public List<Member> Members { get; set; }
        /// <summary>
        /// Score is a field, not a property, and takes no part in Equals or GetHashCode.
        /// </summary>
        public long Score;

        public Clan()
        {
        }

        public Clan(Clan clan)
        {
            Id = clan.Id;
            Code = clan.Code;
            Name = clan.Name;
            Description = clan.Description;
            ConversationId = clan.ConversationId;
            Emblem = clan.Emblem;
            ClanType = clan.ClanType;
            Location = clan.Location;
            // A new list holding the same Member objects, so adding or removing members here
            // leaves the source clan's list alone.
            Members = new List<Member>(clan.Members);
            Score = clan.Score;
        }

        public override string ToString()
        {
            return
                string.Format(
                    "Id: {0}, Code: {1}, Name: {2}, Description: {3}, Emblem: {4}, ClanType: {5}, Members: {6}, Location: {7}",
                    Id, Code, Name, Description, Emblem, ClanType, Members.ToFormatString("{0}"), Location);
        }

        public int GetMemberAmount()
        {
            return Members.Count;
        }

        public int MembersAmount
        {
            get { return GetMemberAmount(); }
        }

        /// <summary>
        /// Score is a plain long, so even a zero score comes back as a value, unlike
        /// GetSecondaryScore.
        /// </summary>
        public Maybe<long> GetScore()
        {
            return Score.ToMaybe();
        }

        /// <summary>
        /// This version of the clan keeps a single score, so there is no secondary one.
        /// </summary>
        public Maybe<long> GetSecondaryScore()
        {
            return Maybe<long>.Nothing;
        }

        /// <summary>
        /// Gives the same result as IsLeader: false when the id is not in Members, otherwise
        /// whether that member's role equals Role.Leader.
        /// </summary>
        public bool IsALeader(string memberId)
        {
            return Members.ToList()
                          .FirstMaybe(member => memberId.Equals(member.Id))
                          .Select(m => Role.Leader.Equals(m.Role))
                          .OrElseDefault();
        }

        /// <summary>
        /// Only type, code and description come from the DTO. Id, Name and Members stay null, so
        /// member queries on the result need Members set first.
        /// </summary>
        public static Clan FromClanDto(ClanDTO clanDto)
        {
            return new Clan
            {
                ClanType = clanDto.GetClanType(),
                Code = clanDto.code,
                Description = clanDto.description,
            };
        }

        public bool Equals(Clan other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Score is not compared, so two clans that differ only in score are equal.
            return string.Equals(Id, other.Id)
                   && string.Equals(Code, other.Code)
                   && string.Equals(Name, other.Name)
                   && string.Equals(Description, other.Description)
                   && string.Equals(ConversationId, other.ConversationId)
                   && Equals(Emblem, other.Emblem)
                   && ClanType == other.ClanType
                   && Equals(Location, other.Location)
                   && SameMembers(other);
        }

        private bool SameMembers(Clan other)
        {
            if (Members == null && other.Members == null)
            {
                return true;
            }

            if (Members == null || other.Members == null)
            {
                return false;
            }

            // Both lists are sorted by Id before comparing, so [B, A] and [A, B] count as the same
            // members. Each pair is then matched with the Member's own equality.
            return Members.OrderBy(m => m.Id).SequenceEqual(other.Members.OrderBy(m => m.Id));
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // The exact type must match, so a subclass instance never equals a plain Clan here.
            if (obj.GetType() != GetType()) return false;
            return Equals((Clan) obj);
        }

        /// <summary>
        /// Members are hashed by content regardless of their order, so equal clans that hold
        /// different lists get the same hash code.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                // Each field folds in as hash*397 xor field hash, with null fields adding zero;
                // Score is left out to stay in line with Equals.
                var hashCode = (Id != null ? Id.GetHashCode() : 0);
                hashCode = (hashCode*397) ^ (Code != null ? Code.GetHashCode() : 0);
                hashCode = (hashCode*397) ^ (Name != null ? Name.GetHashCode() : 0);
                hashCode = (hashCode*397) ^ (Description != null ? Description.GetHashCode() : 0);
                hashCode = (hashCode*397) ^ (ConversationId != null ? ConversationId.GetHashCode() : 0);
                hashCode = (hashCode*397) ^ (Emblem != null ? Emblem.GetHashCode() : 0);
                hashCode = (hashCode*397) ^ (int) ClanType;
                hashCode = (hashCode*397) ^ (Location != null ? Location.GetHashCode() : 0);
                // A sum does not depend on order, which fits SameMembers ignoring list order.
                hashCode = (hashCode*397) ^ (Members != null ? Members.Aggregate(0, (acc, m) => acc + (m != null ? m.GetHashCode() : 0)) : 0);
                return hashCode;
            }
        }

        public Maybe<Role> GetMemberRole(string userId)
        {
            return Members.FirstMaybe(m => m.Id.Equals(userId))
                           .Select(m => m.Role);
        }

        public Maybe<int> GetRankingPositionFor(string userId)
        {
            // The position is the member's index in list order plus one, so the third entry yields
            // 3. An absent id gives Nothing.
            return Members.FirstMaybe(m => m.Id.Equals(userId))
                           .Select(member => Members.IndexOf(member) + 1);
        }

        public Maybe<string> GetMemberName(string userId)
        {
            return Members.FirstMaybe(m => m.Id.Equals(userId))
                           .Select(m => m.Name);
        }

        public Clan RemoveMember(string id)
        {
            // The copy shares fields, then gets a new filtered list, so the original clan keeps
            // all its members.
            var clan = Copy();
            clan.Members = new List<Member>(Members.Where(member => member.Id != id));
            return clan;
        }

        public Clan Copy()
        {
            // Members is the same list object, so AddMember on the copy also changes the original.
            return new Clan
            {
                Id = Id,
                Code = Code,
                Name = Name,
                Description = Description,
                ConversationId = ConversationId,
                Emblem = Emblem,
                ClanType = ClanType,
                Location = Location,
                Members = Members,
                Score = Score
            };
        }

        public void AddMember(Member member)
        {
            // Mutates the list in place and does not check for a member that is already present.
            Members.Add(member);
        }

        public bool ContainsMember(string id)
        {
            // Compares ids only, so a different Member object with the same id counts as
            // contained.
            return Members.Any(member => member.Id.Equals(id));
        }

        public bool IsLeader(string userId)
        {
            return GetMemberRole(userId)
                .Select(role => Role.Leader.Equals(role))
                .OrElse(false);
        }
    }
}
