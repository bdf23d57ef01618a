/*
 * Thrown by ItemRequest.Contribute when the contributing user is the request's own requester; the
 * message is fixed.
 */
using System;

namespace ItemRequests.Core.Domain.Exceptions
{
    public class UserCannotContributeToItsOwnItemRequest : Exception
    {
        public UserCannotContributeToItsOwnItemRequest() : base("User cannot Contribute to its own Item Request")
        {
        }
    }
}
