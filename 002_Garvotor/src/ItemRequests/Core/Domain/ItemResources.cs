/*
 * Holds per-item display data, a sprite name and text keys, and finds the entry for a given item
 * id within a list of them. The lookup returns a Maybe instead of null, so callers must handle a
 * missing item explicitly.
 */
using System.Collections.Generic;
using System.Linq;
using Functional.Maybe;

namespace ItemRequests.Core.Domain
{
    public class ItemResources
    {
        public ItemResources(string itemId, string spriteName, string itemNameKey, string requestItemKey,
            string requestingItemKey, string receivedParts, string toastRequestWait)
        {
            ItemId = itemId;
            SpriteName = spriteName;
            ItemNameKey = itemNameKey;
            RequestItemKey = requestItemKey;
            RequestingItemKey = requestingItemKey;
            ReceivedParts = receivedParts;
            ToastRequestWait = toastRequestWait;
        }

        public string ItemId { get; private set; }

        public string SpriteName { get; private set; }

        public string ItemNameKey { get; private set; }

        public string RequestItemKey { get; private set; }

        public string RequestingItemKey { get; private set; }

        public string ReceivedParts { get; private set; }

        /// <summary>
        /// The only property here with a public setter, so it can be changed after construction.
        /// </summary>
        public string ToastRequestWait { get; set; }

        public override string ToString()
        {
            return
                string.Format(
                    "ItemId: {0}, SpriteName: {1}, ItemNameKey: {2}, RequestItemKey: {3}, RequestingItemKey: {4}, ReceivedParts: {5}, ToastRequestWait: {6}",
                    ItemId, SpriteName, ItemNameKey, RequestItemKey, RequestingItemKey, ReceivedParts, ToastRequestWait);
        }
    }

    public static class IconReferenceExtensions
    {
        public static Maybe<ItemResources> GetByItemId(this IEnumerable<ItemResources> iconRefs, string itemId)
        {
            // Returns the first match when ids repeat; an entry whose ItemId is null throws
            // NullReferenceException if reached before a match, and an empty list yields Nothing.
            var item = iconRefs.FirstOrDefault(iconRef => iconRef.ItemId.Equals(itemId));
            return item != null ? item.ToMaybe() : Maybe<ItemResources>.Nothing;
        }
    }
}
