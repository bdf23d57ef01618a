using System;

namespace Garvotor.Sylania.ItemRequest.Core.Infrastructure
{
    /// <summary>
    /// Answer to a claim: whether it succeeded and how many items were claimed.
    /// </summary>
    [Serializable]
    public class ClaimItemRequestContributionResultDto
    {
        public bool success;
        public ClaimedContentDto content;

        [Serializable]
        public class ClaimedContentDto
        {
            public int claimed;
        }
    }
}
