using System.Collections.Generic;

namespace ItemRequests.Presentation.Tiles
{
    /// <summary>
    /// Orders tiles by the creation date of their item request, oldest first; tiles of one date
    /// by id, so distinct requests never compare equal.
    /// </summary>
    public class ItemRequestCreationComparer : IComparer<ItemRequestTileController>
    {
        public int Compare(ItemRequestTileController x, ItemRequestTileController y)
        {
            var byDate = x.GetCreationDate().CompareTo(y.GetCreationDate());
            return byDate != 0 ? byDate : string.CompareOrdinal(x.GetItemRequesId(), y.GetItemRequesId());
        }
    }
}
