using UsersRanking.Presentation;

namespace UsersRanking.Widget
{
    /// <summary>
    /// A ranking row of the recycler: a recycler tile that shows one ranking item, or hides.
    /// </summary>
    public interface RecyclerViewItem : global::Commons.UI.RecyclerViewItem
    {
        void Disable();
        void Enable();
        void Bind(RankingItem rankingItem, int index);
    }
}
