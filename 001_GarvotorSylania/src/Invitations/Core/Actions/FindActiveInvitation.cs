/*
 * Looks up the active invitation and caches it in InvitationRepository for five seconds. Within
 * that window, calls read the repository unless forceUpdate is set.
 */
using System;
using Functional.Maybe;
using Garvotor.Sylania.Invitations.Core.Domain;
using UniRx;

namespace Garvotor.Sylania.Invitations.Core.Actions
{
    public class FindActiveInvitation
    {
        private readonly InvitationGateway invitationGateway;
        private readonly InvitationRepository invitationRepository;

        /// <summary>
        /// Starts at DateTime's default value, so the first call always fetches.
        /// </summary>
        private DateTime cacheTimestamp;
        /// <summary>
        /// Measured in seconds. For example, after a fetch completes at t=0, a call at t=3 reads
        /// the cache and a call at t=6 fetches again.
        /// </summary>
        private const int CACHE_EXPIRATION = 5;

        protected FindActiveInvitation()
        {
        }

        public FindActiveInvitation(InvitationGateway invitationGateway, InvitationRepository invitationRepository)
        {
            this.invitationGateway = invitationGateway;
            this.invitationRepository = invitationRepository;
        }

        public virtual IObservable<Maybe<Invitation>> Execute(bool forceUpdate = false)
        {
            return MustUpdateCache() || forceUpdate ? Fetch() : GetFromCache();
        }

        private IObservable<Maybe<Invitation>> Fetch()
        {
            // Errors clear the repository and are turned into Nothing. The timestamp is only set
            // on completion, so a failed fetch does not renew the cache window.
            return invitationGateway.FindActiveInvitation().Do(invitationRepository.Put)
                .DoOnError(_ => invitationRepository.Clear()).DoOnCompleted(SetCacheTimestamp)
                .Catch((Exception _) => Observable.Return(Maybe<Invitation>.Nothing));
        }

        private IObservable<Maybe<Invitation>> GetFromCache()
        {
            return Observable.Return(invitationRepository.Get());
        }

        private void SetCacheTimestamp()
        {
            cacheTimestamp = DateTime.Now;
        }

        private bool MustUpdateCache()
        {
            return (DateTime.Now - cacheTimestamp).TotalSeconds > CACHE_EXPIRATION;
        }
    }
}
