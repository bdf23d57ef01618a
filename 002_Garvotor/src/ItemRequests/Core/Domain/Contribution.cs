/*
 * Models one user's contribution to an item request, keeping separate statuses as seen by the
 * requester and by the contributor and exposing only yes-or-no checks on them.
 */
namespace ItemRequests.Core.Domain
{
    public class Contribution
    {
        private readonly ContributionStatus requesterStatus;
        private readonly ContributionStatus contributorStatus;

        /// <summary>
        /// A new contribution has an empty Id and is Active on both sides.
        /// </summary>
        public Contribution(string userId) : this(string.Empty, userId, ContributionStatus.Active, ContributionStatus.Active)
        {
        }

        public Contribution(string id, string userId, ContributionStatus requesterStatus, ContributionStatus contributorStatus)
        {
            Id = id;
            UserId = userId;
            this.requesterStatus = requesterStatus;
            this.contributorStatus = contributorStatus;
        }

        public string UserId { get; private set; }

        public string Id { get; private set; }

        /// <summary>
        /// Exact string comparison; throws NullReferenceException if UserId is null.
        /// </summary>
        public bool IsUser(string userId)
        {
            return UserId.Equals(userId);
        }

        public bool IsActiveForRequester()
        {
            return ContributionStatus.Active.Equals(requesterStatus);
        }

        public bool IsActiveForContributor()
        {
            return ContributionStatus.Active.Equals(contributorStatus);
        }

        public bool IsConsumedByRequeter()
        {
            return ContributionStatus.Consumed.Equals(requesterStatus);
        }

        public bool IsConsumedByContributor()
        {
            return ContributionStatus.Consumed.Equals(contributorStatus);
        }

        /// <summary>
        /// Copies all four values into a new object; ItemRequest uses this so a contributed request
        /// shares no Contribution instances with the original.
        /// </summary>
        public Contribution Clone()
        {
            return new Contribution(Id, UserId, requesterStatus, contributorStatus);
        }
    }
}
