/*
 * Represents an item request and the contributions it has collected. Adding a contribution never
 * edits the existing contributions: Contribute validates the user, then returns a new ItemRequest
 * carrying clones of the old contributions plus one new active contribution. Status questions are
 * delegated to the ItemRequestStatus extension methods.
 */
using System;
using System.Collections.Generic;
using ItemRequests.Core.Domain.Exceptions;
using Functional.Maybe;

namespace ItemRequests.Core.Domain
{
    public class ItemRequest
    {
        public ItemRequest(string id, string requester, string requesterName, string itemId, long createdAt,
            List<Contribution> contributions, int maxContributions,
            ItemRequestStatus status, DateTime expiresAt, string tag)
        {
            Id = id;
            Requester = requester;
            RequesterName = requesterName;
            ItemId = itemId;
            CreatedAt = createdAt;
            Contributions = contributions;
            MaxContributions = maxContributions;
            Status = status;
            ExpiresAt = expiresAt;
            Tag = tag;
        }

        public string Id { get; private set; }

        public string Requester { get; private set; }

        public string RequesterName { get; private set; }

        public string ItemId { get; private set; }

        public long CreatedAt { get; private set; }

        public List<Contribution> Contributions { get; private set; }

        public int MaxContributions { get; private set; }

        public ItemRequestStatus Status { get; private set; }

        public DateTime ExpiresAt { get; private set; }

        public string Tag { get; private set; }

        public Boolean IsCompleted()
        {
            return Status.IsCompleted();
        }

        public Boolean IsActive()
        {
            return Status.IsActive();
        }

        public Boolean IsCancelled()
        {
            return Status.IsCancelled();
        }

        public Boolean IsExpired()
        {
            return Status.IsExpired();
        }

        public ItemRequest Contribute(string userId)
        {
            // A missing list is replaced with an empty one on this instance, so the validation and
            // cloning below can iterate it without a null check.
            if (Contributions == null)
            {
                Contributions = new List<Contribution>();
            }

            // Self-contribution is checked before duplicates, so a requester who also appears in
            // Contributions still gets UserCannotContributeToItsOwnItemRequest.
            ValidateUserCannotContributeItself(userId);
            ValidateUserAlreadyContributed(userId);

            return AddContribution(userId);
        }

        private ItemRequest AddContribution(string userId)
        {
            // Example: with contributions from users A and B, contributing C yields a new request
            // holding clones of A and B plus a new C with an empty Id, while this object keeps
            // only A and B.
            var newContributions = new List<Contribution>();
            Contributions.ForEach(contribution => { newContributions.Add(contribution.Clone()); });
            newContributions.Add(new Contribution(userId));

            var itemRequest = new ItemRequest(Id, Requester, RequesterName, ItemId, CreatedAt, 
                newContributions, MaxContributions, Status, ExpiresAt, Tag);
            return itemRequest;
        }

        private void ValidateUserAlreadyContributed(string userId)
        {
            // FirstMaybe yields Nothing when no contribution matches, so Do runs the throwing
            // lambda only when this user already has a contribution.
            Contributions.FirstMaybe(contribution => contribution.IsUser(userId))
                .Do(contribution => { throw new UserAlreadyHasContributedToItemRequest(Id, userId); });
        }

        private void ValidateUserCannotContributeItself(string userId)
        {
            // Case-sensitive exact match; a null Requester throws NullReferenceException.
            if (Requester.Equals(userId))
            {
                throw new UserCannotContributeToItsOwnItemRequest();
            }
        }

        public override string ToString()
        {
            return string.Format(
                "Id: {0}, Requester: {1}, RequesterName: {2}, ItemId: {3}, CreatedAt: {4}, Contributions: {5}, MaxContributions: {6}, Status: {7}, ExpiresAt: {8}, Tagt: {9}",
                Id, Requester, RequesterName, ItemId, CreatedAt, Contributions, MaxContributions, Status, ExpiresAt, Tag);
        }

        public bool ShouldExpire(DateTime timeReference)
        {
            return ExpiresAt > timeReference;
        }

        /// <summary>
        /// Same comparison as the self-contribution check in Contribute.
        /// </summary>
        public bool IsRequestedBy(string userId)
        {
            return Requester.Equals(userId);
        }
    }
}
