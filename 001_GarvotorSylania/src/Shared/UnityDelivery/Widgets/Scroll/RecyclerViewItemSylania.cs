/*
 * Describes a scroll-list item that can be initialized and exposes its index and RectTransform.
 */
using UnityEngine;
namespace Garvotor.Sylania.Shared.UnityDelivery.Widgets.Scroll
{
    public interface RecyclerViewItemSylania
    {
        void Initialize();
        int Index { get; }
        RectTransform RectTransform { get; }
    }
}
