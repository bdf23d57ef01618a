/*
 * Status of an item request: active, or one of the completed, cancelled, consumed or expired
 * outcomes.
 */
namespace ItemRequests.Core.Domain
{
    public enum ItemRequestStatus { Active, Completed, Cancelled, Consumed, Expired }
}
