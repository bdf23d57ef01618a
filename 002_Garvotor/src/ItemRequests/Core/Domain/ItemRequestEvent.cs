/*
 * Carries one of two item request changes: a deletion, holding ids and a reason, or an update,
 * holding full ItemRequest objects. The static builders set only the fields their kind uses, and
 * the Is methods tell the kinds apart by the stored event name.
 */
using System.Collections.Generic;
using System.Linq;

namespace ItemRequests.Core.Domain
{
    public class ItemRequestEvent
    {
        private const string ItemRequestDeleted = "ItemRequestDeleted";
        private const string ItemRequestUpdate = "ItemRequestUpdated";

        private string eventName;
        private IEnumerable<ItemRequest> itemRequests;
        private IEnumerable<string> itemRequestIds;
        private DeleteReason deleteReason;

        public static ItemRequestEvent BuildFromItemRequestDeleted(IEnumerable<string> itemRequestIds, DeleteReason deleteReason)
        {
            return new ItemRequestEvent
            {
                eventName = ItemRequestDeleted,
                itemRequestIds = itemRequestIds,
                deleteReason = deleteReason
            };
        }

        /// <summary>
        /// The delete reason is left at its default value for update events.
        /// </summary>
        public static ItemRequestEvent BuildFromItemRequestUpdated(IEnumerable<ItemRequest> itemRequests)
        {
            return new ItemRequestEvent
            {
                eventName = ItemRequestUpdate,
                itemRequests = itemRequests
            };
        }

        public IEnumerable<ItemRequest> GetItemRequests()
        {
            return itemRequests;
        }

        public DeleteReason GetDeleteReason()
        {
            return deleteReason;
        }

        public IEnumerable<string> GetItemRequestIds()
        {
            // Update events store no ids, so the ids are projected lazily from the requests; if
            // both sequences are null, Select throws ArgumentNullException.
            return itemRequestIds ?? itemRequests.Select(itemRequest => itemRequest.Id);
        }

        public bool IsItemRequestDeleted()
        {
            return ItemRequestDeleted.Equals(eventName);
        }

        public bool IsItemRequestUpdated()
        {
            return ItemRequestUpdate.Equals(eventName);
        }
    }
}
