/*
 * Implements PlayerDetails with one fixed profile built from an id and a username. Getters answer
 * from that profile or with fixed flags, and every setter throws NotSupportedException, so a job
 * that tries to change the player fails instead of silently changing nothing.
 */
using System;
using Functional.Maybe;
using Garvotor.Sylania.ABTesting.Core.Actions.Messages;
using Garvotor.Sylania.Authentication.Core;
using Garvotor.Sylania.Shared.Core;

namespace Tests.Accounts
{
    /// <summary>
    /// The player's details as a logged-in player has them, for the jobs that read the id or the
    /// profile (the game's own UnityPlayerDetails waits for InfrastructureFactory).
    /// </summary>
    internal class LoggedPlayer : PlayerDetails
    {
        private readonly UserProfile profile;

        public LoggedPlayer(long id, string username)
        {
            profile = UserProfile.NotFromFacebook(id, username);
        }

        /// <summary>
        /// Id and profile are always present, so jobs that need a logged player never see Nothing.
        /// </summary>
        public Maybe<long> GetId() => profile.Id.ToMaybe();
        public Maybe<UserProfile> GetProfile() => profile.ToMaybe();
        public string GetEmail() => profile.CleanUsername + "@example.com";
        public void Save(long id, string email, UserProfile userProfile) => throw new NotSupportedException();
        public void Reset() => throw new NotSupportedException();
        public void UpdateProfile(UserProfile userProfile) => throw new NotSupportedException();
        /// <summary>
        /// Fixed answers: not social, has a password, no team, not VIP, terms already shown, and no
        /// A/B testing tag.
        /// </summary>
        public bool IsSocial() => false;
        public bool HasPassword() => true;
        public void SetHasPassword(bool hasPassword) => throw new NotSupportedException();
        public bool HasTeam() => false;
        public void SetHasTeam(bool hasTeam) => throw new NotSupportedException();
        public bool IsVip() => false;
        public void SetIsVip(bool isVip) => throw new NotSupportedException();
        public bool TermsAndConditionsShown() => true;
        public void SetTermsAndConditionsShown(bool shown) => throw new NotSupportedException();
        public void UpdateUserAccount(string userName) => throw new NotSupportedException();
        public void SetABTestingTag(Maybe<ExperimentTag> experimentTag) => throw new NotSupportedException();
        public Maybe<ExperimentTag> GetABTestingTag() => Maybe<ExperimentTag>.Nothing;
    }
}
