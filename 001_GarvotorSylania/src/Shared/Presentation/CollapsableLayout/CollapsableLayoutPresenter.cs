/*
 * Keeps its own list of the item views it created and a collapsed or expanded state; Setup
 * rebuilds the list, the view's bar buttons flip the state through events subscribed in the
 * constructor, and Refresh applies both to item visibility, scroll height and bottom bar.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garvotor.Sylania.Shared.Presentation.CollapsableLayout
{
    /// <summary>
    /// A list section that, collapsed, shows only its first items and a bottom bar telling how many
    /// more there are; the bar expands it (and collapses it again).
    /// </summary>
    public class CollapsableLayoutPresenter
    {
        private readonly CollapsableLayoutView view;
        private readonly List<MonoBehaviour> items = new List<MonoBehaviour>();
        private ShowState state = ShowState.Collapsed;

        public CollapsableLayoutPresenter(CollapsableLayoutView view)
        {
            this.view = view;
            view.OnBottomBarCollapse += Collapse;
            view.OnBottomBarExpand += Expand;
        }

        public void Setup<TView, TItem>(TView itemPrefab, List<TItem> content, Action<TView, TItem> showItem)
            where TView : MonoBehaviour
        {
            view.Clear();
            // The presenter counts its own list rather than the view's children, since destroyed
            // children stay until the frame ends.
            items.Clear();
            foreach (var entry in content)
            {
                var itemView = view.InstantiateNewItem(itemPrefab);
                showItem(itemView, entry);
                items.Add(itemView);
            }

            // The state is not reset, so a section left expanded stays expanded after new content.
            Refresh();
        }

        public void Show()
        {
            view.Show();
        }

        public void Hide()
        {
            view.Hide();
        }

        public void Collapse()
        {
            state = ShowState.Collapsed;
            Refresh();
        }

        private void Expand()
        {
            state = ShowState.Expanded;
            Refresh();
        }

        private void Refresh()
        {
            // With CollapsedShowCount 3 and 5 items, collapsed shows 3 and the bar reads +2;
            // expanded shows all 5.
            var shown = state == ShowState.Collapsed ? Math.Min(view.CollapsedShowCount(), items.Count) : items.Count;
            var height = 0f;
            for (var index = 0; index < items.Count; index++)
            {
                var visible = index < shown;
                items[index].gameObject.SetActive(visible);
                // Only items that are CollapsableItemView add to the height; visible items of
                // other types add nothing.
                var sized = items[index] as CollapsableItemView;
                if (visible && sized != null)
                {
                    height += sized.GetHeight();
                }
            }

            view.SetScrollHeight(height);
            // With no more items than CollapsedShowCount there is nothing to hide, so the bar is
            // hidden in either state.
            if (items.Count <= view.CollapsedShowCount())
            {
                view.HideBottomBar();
            }
            else if (state == ShowState.Collapsed)
            {
                view.ShowBottomBarCollapsed(items.Count - shown);
            }
            else
            {
                view.ShowBottomBarExpanded();
            }
        }
    }
}
