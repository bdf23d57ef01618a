/*
 * Serializable clan summary that exposes its public fields through the ClanModel getters and can
 * be built from a domain Clan. It holds no member list, so the member queries return fixed empty
 * or zero values.
 */
using System;
using Almenix.Core.Domain.Clans;
using Functional.Maybe;

namespace Almenix.Core.Infrastructure.Clans
{
    [Serializable]
    public class ClanDTO : ClanModel
    {
        public string id;
        public string code;
        public string name;
        public string emblem;
        public string description;
        public string location;
        public string type;
        public string conversation;
        public long score;

        /// <summary>
        /// The score field is left out of this text.
        /// </summary>
        public override string ToString()
        {
            return string.Format(
                "Id: {0}, Code: {1}, Name: {2}, Emblem: {3}, Description: {4}, Location: {5}, Type: {6}, Conversation: {7}",
                id, code, name, emblem, description, location, type, conversation);
        }

        public string GetId()
        {
            return id;
        }

        public string GetCode()
        {
            return code;
        }

        public string GetName()
        {
            return name;
        }

        public string GetDescription()
        {
            return description;
        }

        public string GetEmblemId()
        {
            return emblem;
        }

        public ClanType GetClanType()
        {
            // A missing type falls back to ClanType.Open instead of being passed to ToClanType.
            return type != null ? type.ToClanType() : ClanType.Open;
        }

        public string GetLocationId()
        {
            return location;
        }

        public MemberModel[] GetMembers()
        {
            // Always returns an empty array, since this DTO has no members field.
            return new MemberModel[0];
        }

        public Functional.Maybe.Maybe<int> GetMembersAmount()
        {
            // Reports zero as a present value rather than an empty Maybe, so callers see a count
            // of 0 instead of an unknown count.
            return 0.ToMaybe();
        }

        public string GetConversationId()
        {
            return conversation;
        }

        public long GetScore()
        {
            return score;
        }

        /// <summary>
        /// Copies the scalar fields plus the emblem and location ids. Conversation is not set here,
        /// so GetConversationId returns null on the result.
        /// </summary>
        public static ClanDTO fromClan(Clan clan)
        {
            return new ClanDTO
            {
                id = clan.Id,
                code = clan.Code,
                description = clan.Description,
                emblem = clan.Emblem.Id,
                location = clan.Location.Id,
                name = clan.Name,
                type = clan.ClanType.GetId(),
                score = clan.Score
            };
        }
    }
}
