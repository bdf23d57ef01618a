/*
 * Header row in a member list. Its context menu is always reported hidden, the setter ignores
 * writes, and IsMember returns false.
 */
using global::Clans.Items;

namespace Almenix.Presentation.Clans.Models {
    public class RankingHeaderViewItemModel : IMemberViewModel {
        public string Title;

        public bool IsContextMenuVisible {
            get { return false; }
            set { }
        }

        public bool IsMember () {
            return false;
        }
    }
}
