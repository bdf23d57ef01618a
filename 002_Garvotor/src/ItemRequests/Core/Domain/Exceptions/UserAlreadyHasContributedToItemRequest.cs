/*
 * Thrown by ItemRequest.Contribute when the user already has a contribution there. The message is
 * built once at construction, so later changes to the settable properties do not alter it.
 */
using System;

namespace ItemRequests.Core.Domain.Exceptions
{
    public class UserAlreadyHasContributedToItemRequest : Exception
    {
        public UserAlreadyHasContributedToItemRequest(string itemRequestId, string userId) 
            : base(string.Format("User {0} already contributed to item request id {1}", userId, itemRequestId))
        {
            ItemRequestId = itemRequestId;
            UserId = userId;
        }

        public string UserId { get; set; }

        public string ItemRequestId { get; set; }
    }
}
