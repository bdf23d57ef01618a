/*
 * A clan member context menu that can be hidden.
 */
namespace Almenix.Presentation.Clans.InfoClan.ContextMenu.View
{
    public interface IClanMemberContextMenuView
    {
        void Hide();
    }
}
