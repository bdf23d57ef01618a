/*
 * Immutable event holding one millisecond count, named as the time until the next item request may
 * be created.
 */
namespace ItemRequests.Core.Domain
{
    public class ItemRequestRemainingTimeChangedEvent
    {
        public ItemRequestRemainingTimeChangedEvent(long timeToNextItemRequestCreationInMillis)
        {
            TimeToNextItemRequestCreationInMillis = timeToNextItemRequestCreationInMillis;
        }

        public long TimeToNextItemRequestCreationInMillis { get; private set; }
    }
}
