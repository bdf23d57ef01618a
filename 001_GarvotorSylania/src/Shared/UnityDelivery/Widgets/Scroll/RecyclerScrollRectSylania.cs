using UnityEngine.UI;

namespace Garvotor.Sylania.Shared.UnityDelivery.Widgets.Scroll
{
    /// <summary>
    /// The scroll area of the game's recycled lists, which the scroll banner follows.
    /// </summary>
    public class RecyclerScrollRectSylania : ScrollRect
    {
    }
}
