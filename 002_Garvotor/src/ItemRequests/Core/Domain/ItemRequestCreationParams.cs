/*
 * Carries the item id, member list and tag for creating an item request; the Members array is kept
 * by reference, not copied.
 */
namespace ItemRequests.Core.Domain
{
    public class ItemRequestCreationParams
    {
        public ItemRequestCreationParams(string itemId, string[] members, string tag)
        {
            ItemId = itemId;
            Members = members;
            Tag = tag;
        }

        public string ItemId { get; private set; }

        public string[] Members { get; private set; }

        public string Tag { get; private set; }
    }
}
