/*
 * Holds a clan's data for the clan screens, built from a create request, a domain Clan, an update
 * request or a ranking row. Properties are set only by the constructors, apart from OnlineCount;
 * Members changes only through AddMember. Equality and the hash code use id, code, name,
 * description, type, location, both scores and emblem, but not members, member count or online
 * count. The member lookups go through the Members list, so they find nothing for a model built
 * from a ranking row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Almenix.Core.Configurations;
using Almenix.Core.Domain.Clans;
using Almenix.Core.Domain.Countries;
using Almenix.Infrastructure.Factories;
using Almenix.Presentation.Clans.Ranking;
using Functional.Maybe;
using UniRx;
using UnityEngine;

namespace Almenix.Presentation.Clans.MyClan
{
	public class ClanViewModel
	{
		public ClanViewModel(CreateClanRequest request)
		{
			Name = request.Name;
			Description = request.Description;
			Type = request.ClanType;
			// The request names its emblem and country by id; the clans' services give them.
			Emblem = ClanProvider.ProvideEmblemService().Find(request.EmblemId);
			// Location is set only when the country observable emits, so it stays null until then.
			ClanProvider.ProvideCountryService().Find(request.LocationId).Subscribe(country => Location = country);
			Members = new List<MemberViewModel>();
			MembersAmount = 1;
			PrimaryScore = 0;
			SecondaryScore = 0;
		}
		
		public ClanViewModel(Clan aClan)
		{
			Id = aClan.Id;
			Code = aClan.Code;
			Name = aClan.Name;
			Description = aClan.Description;
			Type = aClan.ClanType;
			Emblem = aClan.Emblem;
			Location = aClan.Location;
			Members = aClan.Members.Select(MemberViewModel.Create).ToList();
			MembersAmount = aClan.MembersAmount;
			// Missing scores become the default, 0.
			PrimaryScore = aClan.GetScore().OrElseDefault();
			SecondaryScore = aClan.GetSecondaryScore().OrElseDefault();
		}

        public ClanViewModel(UpdateClanRequest request)
        {
	        Id = request.Id;
	        Code = request.Code;
            Name = request.Name;
            Description = request.Description;
            Type = request.ClanType;
            Emblem = request.Emblem;
            Location = request.Location;
            Members = request.Members.Select(MemberViewModel.Create).ToList();
            MembersAmount = request.MembersAmount;
			PrimaryScore = request.PrimaryScore;
			SecondaryScore = request.SecondaryScore;
        }

        public ClanViewModel(RankingItemViewModel model)
        {
	        Id = model.Id;
	        Code = model.Code;
	        Name = model.Name;
	        Type = model.Type;
	        Emblem = model.Emblem;
	        Location = model.Location;
	        // A ranking row carries no members, so Members is empty while MembersAmount keeps the
	        // ranking's count; Description stays null.
	        Members = new List<MemberViewModel>();
	        MembersAmount = model.MembersAmount;
	        PrimaryScore = model.PrimaryScore;
	        SecondaryScore = model.SecondaryScore;
        }

        public string Id { get; private set; }
        public string Code { get; private set; }
        public string Name { get; private set; }
        public string Description { get; private set; }
        public ClanType Type { get; private set; }
        public Country Location { get; private set; }
        public List<MemberViewModel> Members { get; private set; }
        public int MembersAmount { get; private set; }
        public long PrimaryScore { get; private set; }
        public long SecondaryScore { get; private set; }
        public Emblem Emblem { get; private set; }
        public Maybe<int> OnlineCount { get; set; }

        public void AddMember(MemberViewModel member)
        {
            // Contains uses MemberViewModel's Equals, which it does not override, so only the same
            // instance counts as a duplicate.
            if (Members.Contains(member))
            {
                Debug.LogErrorFormat("The member {0} is already in the clan", member.Name);
                return;
            }
            Members.Add(member);
        }

        public bool IsLeader(string userId)
        {
            // A user who is not among the members is not a leader.
            return Members.FirstOrDefault(member => userId.Equals(member.Id)).ToMaybe().SelectOrElse(member => member.IsLeader(), () => false);
        }

        protected bool Equals(ClanViewModel other)
        {
            return string.Equals(Id, other.Id) && string.Equals(Code, other.Code) && string.Equals(Name, other.Name) && string.Equals(Description, other.Description) && Type == other.Type && Equals(Location, other.Location) && PrimaryScore == other.PrimaryScore && SecondaryScore == other.SecondaryScore && Equals(Emblem, other.Emblem);
        }
        
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Types must match exactly, so an instance of a subclass never equals a ClanViewModel.
            if (obj.GetType() != GetType()) return false;
            return Equals((ClanViewModel) obj);
        }

        public override int GetHashCode()
        {
            // Multiplying by 397 and XOR-ing each field in turn mixes them; unchecked lets the
            // product wrap on overflow.
            unchecked
            {
                var hashCode = (Id != null ? Id.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (Code != null ? Code.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (Name != null ? Name.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (Description != null ? Description.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (int) Type;
                hashCode = (hashCode * 397) ^ (Location != null ? Location.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ PrimaryScore.GetHashCode();
                hashCode = (hashCode * 397) ^ SecondaryScore.GetHashCode();
                hashCode = (hashCode * 397) ^ (Emblem != null ? Emblem.GetHashCode() : 0);
                return hashCode;
            }
        }
        
        public Maybe<Role> GetMemberRole(string userId)
        {
	        return Members.FirstMaybe(m => m.Id.Equals(userId)).Select(m => m.Role);
        }

        public Maybe<int> GetRankingPositionFor(string userId)
        {
	        // The position is the 1-based index in Members in list order, e.g. the third entry
	        // gives 3; a user not in the list gives Nothing.
	        return Members.FirstMaybe(m => m.Id.Equals(userId)).Select(member => Members.IndexOf(member) + 1);
        }
	}
}
