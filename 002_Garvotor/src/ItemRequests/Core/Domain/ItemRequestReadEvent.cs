/*
 * Reports a batch of item request ids under one of two event names, read or read-deleted, chosen
 * by the static factory that built it; the private constructor rules out any other name.
 */
using System.Collections.Generic;

namespace ItemRequests.Core.Domain
{
    public class ItemRequestReadEvent
    {
        private const string ItemRequestReadDeleted = "ItemRequestReadDeleted";
        private const string ItemRequestRead = "ItemRequestRead";

        private readonly string eventName;
        /// <summary>
        /// Stores the caller's sequence as is, without copying, so a lazy sequence is evaluated
        /// again each time a consumer enumerates it.
        /// </summary>
        private readonly IEnumerable<string> itemRequestIds;

        private ItemRequestReadEvent(string eventName, IEnumerable<string> itemRequestIds)
        {
            this.eventName = eventName;
            this.itemRequestIds = itemRequestIds;
        }

        public static ItemRequestReadEvent BuildFromItemRequestDeleted(IEnumerable<string> itemRequestId)
        {
            return new ItemRequestReadEvent(ItemRequestReadDeleted, itemRequestId);
        }

        public static ItemRequestReadEvent BuildFromItemRequestRead(IEnumerable<string> itemRequestId)
        {
            return new ItemRequestReadEvent(ItemRequestRead, itemRequestId);
        }

        public IEnumerable<string> GetItemRequestIds()
        {
            return itemRequestIds;
        }

        public bool IsItemRequestReadDeleted()
        {
            return ItemRequestReadDeleted.Equals(eventName);
        }

        public bool IsItemRequestRead()
        {
            return ItemRequestRead.Equals(eventName);
        }
    }
}
