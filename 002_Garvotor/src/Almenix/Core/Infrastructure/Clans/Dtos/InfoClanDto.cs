/*
 * Serializable clan detail DTO that includes the member list, implements the ClanModel interface
 * and can be built from a domain Clan. MemberDto holds each member behind MemberModel, and
 * OnlineMembersDTO carries a bare online-user count for OnlineUsers. fromClan writes roles as the
 * upper-case strings from ToRoleString, while MemberDto's own role checks compare against Role
 * enum names.
 */
using Almenix.Core.Domain.Clans;
using System;
using System.Linq;
using Functional.Maybe;

namespace Almenix.Core.Infrastructure.Clans.Dtos
{
    [Serializable]
    public class InfoClanDto : ClanModel
    {
        public string id;
        public string code;
        public string type;
        public string name;
        public string description;
        public string emblem;
        public string location;
        public MemberDto[] members;

        public string conversation;

        public long score;


        public override string ToString()
        {
            return string.Format(
                "Id: {0}, Code: {1}, Type: {2}, Name: {3}, Description: {4}, Emblem: {5}, Location: {6}, Conversation{7}, Members: {8}",
                id, code, type, name, description, emblem, location, conversation, members);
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
            // Unlike ClanDTO, there is no fallback for a missing type; the value goes straight to
            // ToClanType.
            return type.ToClanType();
        }

        public string GetLocationId()
        {
            return location;
        }

        public MemberModel[] GetMembers()
        {
            // Returns the field's own array, so callers share it with this DTO.
            return members;
        }

        public Functional.Maybe.Maybe<int> GetMembersAmount()
        {
            // A null members array gives an empty Maybe; otherwise the result is the array length,
            // so 3 members give 3.
            return members.ToMaybe().Select(m => m.Length);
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
        /// Copies every field, including conversation, and builds one MemberDto per member.
        /// roleLocalizated is left null on each MemberDto.
        /// </summary>
        public static InfoClanDto fromClan(Clan clan)
        {
            return new InfoClanDto
            {
                id = clan.Id,
                code = clan.Code,
                description = clan.Description,
                conversation = clan.ConversationId,
                emblem = clan.Emblem.Id,
                location = clan.Location.Id,
                name = clan.Name,
                type = clan.ClanType.GetId(),
                members = clan.Members.Select(member => new MemberDto
                {
                    id = member.Id,
                    name = member.Name,
                    role = member.Role.ToRoleString(),
                    score = member.Score
                }).ToArray(),
                score = clan.Score
            };
        }
    }

    [Serializable]
    public class MemberDto : MemberModel
    {
        public string id;
        public string name;
        public string role;
        public long score;
        /// <summary>
        /// This field is not set by fromClan and is not shown in ToString; only GetLocalizatedRole
        /// reads it.
        /// </summary>
        public string roleLocalizated;

        public override string ToString()
        {
            return string.Format("Id: {0}, Name: {1}, Role: {2}, Trophies: {3}",
                id, name, role, score);
        }

        public string GetId()
        {
            return id;
        }

        public string GetName()
        {
            return name;
        }

        public string GetRole()
        {
            // A null role falls back to the enum name of Role.Member.
            return role ?? Role.Member.ToString();
        }

        public string GetLocalizatedRole()
        {
            return roleLocalizated;
        }

        public bool IsLeader()
        {
            // This is an exact, case-sensitive match against the enum name of Role.Leader, and a
            // null role gives false.
            return Role.Leader.ToString().Equals(role);
        }

        public long GetScore()
        {
            return score;
        }
    }

    [Serializable]
    public class OnlineMembersDTO : OnlineUsers
    {
        public int online;

        public int GetCount()
        {
            return online;
        }
    }
}
