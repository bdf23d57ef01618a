/*
 * Builds a clan update from the fields a user may edit (name, description, type, emblem and
 * location) and values taken from the existing Clan: id, code, conversation id, members, member
 * count and both scores. All properties are set once, here, and have private setters, so a request
 * cannot change after it is built.
 */
namespace Almenix.Core.Domain.Clans
{
    using System.Collections.Generic;
    using Countries;
    using Functional.Maybe;

    public class UpdateClanRequest
    {
        public UpdateClanRequest(Clan clan, string name, string description, ClanType type, Emblem emblem, Country location)
        {
            Id = clan.Id;
            Code = clan.Code;
            Name = name;
            ConversationId = clan.ConversationId;
            Description = description;
            ClanType = type;
            Emblem = emblem;
            Location = location;
            Members = clan.Members;
            MembersAmount = clan.MembersAmount;
            // OrElseDefault turns a missing score into 0, so a clan with no primary or secondary
            // score is sent with 0 rather than left out.
            PrimaryScore = clan.GetScore().OrElseDefault();
            SecondaryScore = clan.GetSecondaryScore().OrElseDefault();
        }

        public string Id {get; private set;}
        public string Code {get; private set;}
        public string ConversationId {get; private set;}
        public string Name {get; private set;}
        public string Description {get; private set;}
        public ClanType ClanType {get; private set;}
        public Country Location {get; private set;}
        public List<Member> Members {get; private set;}
        public int MembersAmount {get; private set;}
        public long PrimaryScore {get; private set;}
        public long SecondaryScore {get; private set;}
        public Emblem Emblem {get; private set;}
    }
}
