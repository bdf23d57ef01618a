/*
 * Wraps an item request contribution view with a tag saying whether the user claimed it as
 * contributor or as requester. Instances come only from the two factory methods, since the
 * constructor is private. The tag is fixed, but the wrapped view is shared and can be changed
 * through SetTapPosition. Equality and hashing combine the tag and the view.
 */
using System;
using ItemRequests.Presentation.Model;
using UnityEngine;

namespace ItemRequests.Core.Domain
{
    public class ContributionEvent: IEquatable<ContributionEvent>
    {
        private const string AsContributorEvent = "AsContributorEvent";
        private const string AsRequesterEvent = "AsRequesterEvent";

        private readonly string eventName;
        private readonly ItemRequestContributionView contribution;

        private ContributionEvent(string eventName, ItemRequestContributionView contribution)
        {
            this.eventName = eventName;
            this.contribution = contribution;
        }

        public static ContributionEvent AsContributor(ItemRequestContributionView contribution)
        {
            return new ContributionEvent(AsContributorEvent, contribution);
        }

        public static ContributionEvent AsRequester(ItemRequestContributionView contribution)
        {
            return new ContributionEvent(AsRequesterEvent, contribution);
        }

        /// <summary>
        /// Changes the wrapped view itself, not a copy, and returns this so calls can be chained,
        /// e.g. AsRequester(view).SetTapPosition(x, y).
        /// </summary>
        public ContributionEvent SetTapPosition(float posX, float posY)
        {
            contribution.SetTapPosition(posX, posY);
            return this;
        }

        public ItemRequestContributionView GetContribution()
        {
            return contribution;
        }

        public bool IsUserClaimAsContributor()
        {
            return AsContributorEvent.Equals(eventName);
        }

        public bool IsUserClaimAsRequester()
        {
            return AsRequesterEvent.Equals(eventName);
        }

        public string GetEventName()
        {
            return eventName;
        }

        public bool Equals(ContributionEvent other)
        {
            return other != null && string.Equals(eventName, other.eventName) && contribution.Equals(other.contribution);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Requires the exact same runtime type, so an instance of a derived type never equals
            // a base instance.
            return obj.GetType() == GetType() && Equals((ContributionEvent) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Uses the common multiply-by-397-and-XOR combination; unchecked lets overflow
                // wrap instead of throwing, and a null part contributes 0.
                return ((eventName != null ? eventName.GetHashCode() : 0)*397) 
                       ^ (contribution != null ? contribution.GetHashCode() : 0);
            }
        }

        public override string ToString()
        {
            return string.Format("EventName: {0}, Contribution[{1}]", eventName, contribution);
        }
    }
}
