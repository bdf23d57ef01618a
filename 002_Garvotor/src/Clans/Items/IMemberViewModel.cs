/*
 * Member list item model with a settable context menu visibility.
 */
using UniRx;

namespace Clans.Items
{
    public interface IMemberViewModel
    {
        bool IsContextMenuVisible { get; set; }

        bool IsMember();
    }
}
