/*
 * Adapts one clan entry from a search reply to ClanModel. Only the id, name, emblem, location,
 * score and member count come from the reply; the other getters return fixed defaults.
 */
namespace Almenix.Core.Infrastructure.Clans
{
    using Almenix.Core.Domain.Clans;
    using Functional.Maybe;
    using System;

    [Serializable]
    public class SearchClanItemDto : ClanModel
    {
        public string id;
        public string name;
        public int members;
        public string emblem;
        public long score;
        public string location;

        public override string ToString()
        {
            return $"Id: {id}, Name: {name}, Members: {members}, Emblem: {emblem}";
        }

        public string GetId()
        {
            return id;
        }

        /// <summary>
        /// Search items carry no code, description or conversation id, so those getters return
        /// empty strings.
        /// </summary>
        public string GetCode()
        {
            return string.Empty;
        }

        public string GetName()
        {
            return name;
        }

        public string GetDescription()
        {
            return string.Empty;
        }

        /// <summary>
        /// A null emblem becomes an empty string.
        /// </summary>
        public string GetEmblemId()
        {
            return emblem ?? string.Empty;
        }

        public ClanType GetClanType()
        {
            // Always reports Open, because the item has no type field.
            return ClanType.Open;
        }

        public string GetLocationId()
        {
            return location;
        }

        /// <summary>
        /// Explicit interface implementation that returns an empty array, since the item holds no
        /// member list; the member count comes through GetMembersAmount instead.
        /// </summary>
        MemberModel[] ClanModel.GetMembers()
        {
            return new MemberModel[0];
        }

        public Maybe<int> GetMembersAmount()
        {
            return members.ToMaybe();
        }

        public string GetConversationId()
        {
            return string.Empty;
        }

        public long GetScore()
        {
            return score;
        }
    }
}
