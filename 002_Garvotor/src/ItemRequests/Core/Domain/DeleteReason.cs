/*
 * Reason an item request was removed: connection back, expired or canceled.
 */
namespace ItemRequests.Core.Domain
{
    public enum DeleteReason { ConnectionBack, Expired, Canceled }
}
