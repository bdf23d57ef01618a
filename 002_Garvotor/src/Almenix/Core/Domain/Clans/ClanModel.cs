/*
 * Read-only clan contract covering identity, texts, emblem, type, location, members and score; the
 * member count comes as a Maybe, separately from the GetMembers array.
 */
using Functional.Maybe;

namespace Almenix.Core.Domain.Clans
{
    public interface ClanModel
    {
        string GetId();

        string GetCode();

        string GetName();

        string GetDescription();

        string GetEmblemId();

        ClanType GetClanType();

        string GetLocationId();

        MemberModel[] GetMembers();

        Maybe<int> GetMembersAmount();

        string GetConversationId();

        long GetScore();
    }
}
