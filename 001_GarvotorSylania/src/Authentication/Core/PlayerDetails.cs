/*
 * Synchronous access to the locally held player details: the id, email and profile, plus flags for
 * password, team, VIP and terms shown, and an A/B testing tag. Save takes the id, email and
 * profile in one call. The id, profile and tag getters return Maybe, so callers must handle an
 * empty value.
 */
using Garvotor.Sylania.ABTesting.Core.Actions.Messages;
using Garvotor.Sylania.Shared.Core;
using Functional.Maybe;

namespace Garvotor.Sylania.Authentication.Core
{
    public interface PlayerDetails
    {
        Maybe<long> GetId();

        void Save(long id, string email, UserProfile profile);

        void Reset();

        Maybe<UserProfile> GetProfile();

        void UpdateProfile(UserProfile profile);

        string GetEmail();

        bool IsSocial();

        bool HasPassword();

        void SetHasPassword(bool hasPassword);

        bool HasTeam();
        void SetHasTeam(bool hasTeam);
        bool IsVip();
        void SetIsVip(bool isVip);

        bool TermsAndConditionsShown();
        void SetTermsAndConditionsShown(bool shown);

        void UpdateUserAccount(string userName);

        void SetABTestingTag(Maybe<ExperimentTag> experimentTag);
        Maybe<ExperimentTag> GetABTestingTag();
    }
}
