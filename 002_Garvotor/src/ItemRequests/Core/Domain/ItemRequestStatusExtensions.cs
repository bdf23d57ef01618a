/*
 * Converts between item request statuses and their upper-case text ids in both directions, and
 * adds one-word checks for each status. Five statuses are covered: ACTIVE, COMPLETED, CANCELLED,
 * EXPIRED and CONSUMED.
 */
namespace ItemRequests.Core.Domain
{
    public static class ItemRequestStatusExtensions
    {
        private const string Active = "ACTIVE";
        private const string Completed = "COMPLETED";
        private const string Cancelled = "CANCELLED";
        private const string Expired = "EXPIRED";
        private const string Consumed = "CONSUMED";

        /// <summary>
        /// Matching is exact and case-sensitive: "ACTIVE" maps to Active, "active" throws
        /// ArgumentException, and a null string throws NullReferenceException from the first Equals
        /// call.
        /// </summary>
        public static ItemRequestStatus ToItemRequestStatus(this string status)
        {
            if (status.Equals(Active)) return ItemRequestStatus.Active;
            if (status.Equals(Completed)) return ItemRequestStatus.Completed;
            if (status.Equals(Cancelled)) return ItemRequestStatus.Cancelled;
            if (status.Equals(Expired)) return ItemRequestStatus.Expired;
            if (status.Equals(Consumed)) return ItemRequestStatus.Consumed;
            throw new System.ArgumentException("invalid Item request status " + status);
        }

        /// <summary>
        /// Inverse of ToItemRequestStatus for the five known values, so
        /// "EXPIRED".ToItemRequestStatus().GetId() returns "EXPIRED"; any other value yields
        /// "unknown" rather than an exception.
        /// </summary>
        public static string GetId(this ItemRequestStatus status)
        {
            if (ItemRequestStatus.Active.Equals(status)) return Active;
            if (ItemRequestStatus.Completed.Equals(status)) return Completed;
            if (ItemRequestStatus.Cancelled.Equals(status)) return Cancelled;
            if (ItemRequestStatus.Expired.Equals(status)) return Expired;
            if (ItemRequestStatus.Consumed.Equals(status)) return Consumed;
            return "unknown";
        }

        /// <summary>
        /// Each check compares against a single status, so Consumed answers false to all four of
        /// IsActive, IsCancelled, IsCompleted and IsExpired.
        /// </summary>
        public static bool IsActive(this ItemRequestStatus status)
        {
            return ItemRequestStatus.Active.Equals(status);
        }

        public static bool IsCancelled(this ItemRequestStatus status)
        {
            return ItemRequestStatus.Cancelled.Equals(status);
        }

        public static bool IsCompleted(this ItemRequestStatus status)
        {
            return ItemRequestStatus.Completed.Equals(status);
        }

        public static bool IsExpired(this ItemRequestStatus status)
        {
            return ItemRequestStatus.Expired.Equals(status);
        }

        public static bool IsConsumed(this ItemRequestStatus status)
        {
            return ItemRequestStatus.Consumed.Equals(status);
        }
    }
}
