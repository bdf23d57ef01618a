/*
 * Builds the contribution data shown for an item request from either side. The requester sees
 * other users' contributions that are active for a requester, and a contributor sees their own
 * active ones. Both factories return Nothing when the user is on the wrong side of the request or
 * no contribution qualifies, so callers only get views with at least one id. The type also serves
 * as its own equality comparer for hashed collections.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Functional.Maybe;
using ItemRequests.Core.Domain;
using UnityEngine;

namespace ItemRequests.Presentation.Model
{
    /// <summary>
    /// Groups one or more contribution ids of a single item request. Equality compares the ids in
    /// order, and the hash is computed from the ids in the same order.
    /// </summary>
    public class ItemRequestContributionView : IEquatable<ItemRequestContributionView>, IEqualityComparer<ItemRequestContributionView>
    {
        /// <summary>
        /// Wraps a single contribution id in a one-element list.
        /// </summary>
        public ItemRequestContributionView(string id, string itemRequestId, string itemId) : this (new List<string>(new[]{id}), itemRequestId, itemId){}
            
        private ItemRequestContributionView(List<string> ids, string itemRequestId, string itemId)
        {
            Ids = ids;
            ItemId = itemId;
            ItemRequestId = itemRequestId;       
        }

        public List<string> Ids { get; private set; }

        public string ItemRequestId { get; private set; }

        public string ItemId { get; private set; }

        /// <summary>
        /// Set after construction by SetTapPosition and left out of equality and hashing, so views
        /// that differ only in tap position are equal.
        /// </summary>
        public Vector2 TapPostion { get; private set; }

        public static Maybe<ItemRequestContributionView> AsRequester(ItemRequest itemRequest, string loggedUserId)
        {
            // Filtered out when the logged user is not the requester.
            return itemRequest.ToMaybe().Where(itemReq => itemReq.IsRequestedBy(loggedUserId))
                .SelectOrElse( 
                    itemReq =>
                    {
                        var contributionIds = itemReq.Contributions
                            .Where(contribution => !contribution.IsUser(loggedUserId))
                            .Where(contribution => contribution.IsActiveForRequester())
                            .Select(contribution => contribution.Id).ToList();
                        // Example: a request with contributions from two other users, both active
                        // for the requester, gives one view holding both ids in list order.
                        return contributionIds.Any() ? new ItemRequestContributionView(contributionIds, itemReq.Id, itemReq.ItemId).ToMaybe() : Maybe<ItemRequestContributionView>.Nothing;
                    },
                    () => Maybe<ItemRequestContributionView>.Nothing
                );
        }
        
        public static Maybe<ItemRequestContributionView> AsContributor(ItemRequest itemRequest, string loggedUserId)
        {
            // Filtered out when the logged user is the requester.
            return itemRequest.ToMaybe().Where(itemReq => !itemReq.IsRequestedBy(loggedUserId))
                .SelectOrElse( 
                    itemReq =>
                    {
                        var contributionIds = itemReq.Contributions
                            .Where(contribution => contribution.IsUser(loggedUserId))
                            .Where(contribution => contribution.IsActiveForContributor())
                            .Select(contribution => contribution.Id).ToList();
                        return contributionIds.Any() ? new ItemRequestContributionView(contributionIds, itemReq.Id, itemReq.ItemId).ToMaybe() : Maybe<ItemRequestContributionView>.Nothing;
                    },
                    () => Maybe<ItemRequestContributionView>.Nothing
                );
        }
        
        public bool Equals(ItemRequestContributionView x, ItemRequestContributionView y)
        {
            // Delegates to the instance method, so x must not be null.
            return x.Equals(y);
        }

        public bool Equals(ItemRequestContributionView other)
        {
            // Ids must match in count and in order: ["a","b"] and ["b","a"] are not equal.
            return other != null &&
                   Ids.Count.Equals(other.Ids.Count) && 
                   !Ids.Where((t, i) => !t.Equals(other.Ids.ElementAt(i))).Any() &&
                   string.Equals(ItemRequestId, other.ItemRequestId) && 
                   string.Equals(ItemId, other.ItemId);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Requires exactly the same runtime type, so an instance of a derived type never
            // equals a base instance.
            return obj.GetType() == GetType() && Equals((ItemRequestContributionView) obj);
        }

        public int GetHashCode(ItemRequestContributionView obj)
        {
            return obj.GetHashCode();
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Folds the ids in order, multiplying by 397 and XORing each id's hash; unchecked
                // lets the products wrap on overflow instead of throwing. For ids a and b the
                // result is (hash(a) * 397) ^ hash(b), and the request and item ids are then mixed
                // in the same way. A null id adds 0.
                var hashCode = Ids != null ? Ids.Aggregate(0, (h, id) => (h * 397) ^ (id != null ? id.GetHashCode() : 0)) : 0;
                hashCode = (hashCode * 397) ^ (ItemRequestId != null ? ItemRequestId.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (ItemId != null ? ItemId.GetHashCode() : 0);
                return hashCode;
            }
        }

        public override string ToString()
        {
            // The ids are joined with commas.
            return string.Format("Ids: {0}, ItemRequestId: {1}, ItemId: {2}, TapPosition: {3}", string.Join(",",Ids.ToArray()), ItemRequestId, ItemId, TapPostion);
        }

        public void SetTapPosition(float posX, float posY)
        {
            TapPostion =  new Vector2(posX, posY);
        }
    }
}
