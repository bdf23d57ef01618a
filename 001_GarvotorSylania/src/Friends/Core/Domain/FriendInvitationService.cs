/*
 * Remembers a friend id whenever DynamicLinksService raises OnFriendInvitationOpened, and later
 * turns it into a circular friendship. The id is stored through FriendInvitationRepository.
 * ConfirmPendingInvitation reads it back, calls FriendService.Add with circular set to true, then
 * resets the repository and records a metric. Because of this, the service must be created before
 * an invitation link is opened, or that invitation is missed.
 */
using Garvotor.Sylania.AppLinks.Domain;
using Garvotor.Sylania.Shared.Infrastructure;
using Functional.Maybe;
using UniRx;

namespace Garvotor.Sylania.Friends.Core.Domain
{
    public class FriendInvitationService
    {
        protected FriendInvitationService()
        {
        }

        public FriendInvitationService(FriendService friendService, DynamicLinksService dynamicLinksService,
            FriendInvitationRepository friendInvitationRepository, Metrics metrics)
        {
            this.friendService = friendService;
            this.friendInvitationRepository = friendInvitationRepository;
            this.metrics = metrics;
            // The handler is attached in the constructor, and the dynamic links service itself is
            // not kept as a field.
            dynamicLinksService.OnFriendInvitationOpened += SavePendingInvitation;
        }

        public virtual IObservable<Unit> ConfirmPendingInvitation()
        {
            Maybe<long> maybePendingFriendInvitation = GetPendingInvitation();

            // When no invitation is pending, a completed unit stream is returned and nothing is
            // sent.
            if (!maybePendingFriendInvitation.HasValue)
            {
                return Observable.ReturnUnit();
            }
            
            long pendingFriendInvitation = maybePendingFriendInvitation.Value;

            // Reset and the metric run only when Add emits. If Add errors, the invitation stays
            // pending and a later call retries it. If the id is the player's own, Add still emits,
            // so the invitation is cleared.
            return friendService.Add(pendingFriendInvitation, true).Do(_ =>
            {
                friendInvitationRepository.Reset();
                metrics.ConfirmFriendInvitation();
            });
        }

        private void SavePendingInvitation(long friendUserId)
        {
            friendInvitationRepository.Save(friendUserId);
        }

        private Maybe<long> GetPendingInvitation()
        {
            return friendInvitationRepository.GetPendingInvitation();
        }

        private readonly FriendService friendService;
        private readonly FriendInvitationRepository friendInvitationRepository;
        private readonly Metrics metrics;
    }
}
