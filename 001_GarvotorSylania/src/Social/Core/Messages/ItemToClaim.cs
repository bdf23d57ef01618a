/*
 * A message carrying the ids, item request id and item id of an item to claim, plus the tap
 * position, all fixed at construction. The tap defaults to (0,0), and Ids refers to the caller's
 * own list.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Garvotor.Sylania.Social.Core.Messages
{
    public class ItemToClaim
    {
        public List<string> Ids { get; private set; }
        public string ItemRequestId { get; private set; }
        public string ItemId { get; private set; }

        public Vector2 TapPosition { get; private set; }

        public ItemToClaim(List<string> ids, string itemRequestId, string itemId, Vector2 tapPosition = default(Vector2))
        {
            Ids = ids;
            ItemRequestId = itemRequestId;
            ItemId = itemId;
            TapPosition = tapPosition;
        }
    }
}
