/*
 * Exception with a fixed message, for refusing a contribution to an item request in an invalid
 * state.
 */
using System;

namespace ItemRequests.Core.Domain.Exceptions
{
    public class ItemRequestWithInvalidState : Exception
    {
        public ItemRequestWithInvalidState() : base("Cannot Contribute, The Item Request has a Invalid State")
        {
        }
    }
}
