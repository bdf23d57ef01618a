/*
 * Holds the body of a claim of item request contributions, filled in one step by From from its
 * four arguments.
 */
using System;
using System.Collections.Generic;

namespace Garvotor.Sylania.ItemRequest.Core.Infrastructure
{
    /// <summary>
    /// Body of a claim: who claims which contributions of which request, for which item.
    /// </summary>
    [Serializable]
    public class ClaimItemRequestContributionAttemptDto
    {
        public string userId;
        public string itemId;
        public string itemRequestId;
        public List<string> contributionIds;

        /// <summary>
        /// Stores the caller's list itself rather than a copy, so later changes to that list show
        /// up in the body; no argument is checked for null.
        /// </summary>
        public static ClaimItemRequestContributionAttemptDto From(string userId, string itemId, string itemRequestId,
            List<string> contributionIds)
        {
            return new ClaimItemRequestContributionAttemptDto
            {
                userId = userId,
                itemId = itemId,
                itemRequestId = itemRequestId,
                contributionIds = contributionIds
            };
        }
    }
}
