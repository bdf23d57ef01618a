/*
 * Shows count rows of a reusable list and reports each row's visibility to a callback. The view
 * creates rows on demand, and this presenter activates or deactivates them. The shown field
 * remembers how many rows are active, so a later Show or Hide only switches off rows beyond the
 * new count. Scrolling maps an index to a normalized position over that count.
 */
using System;
using UnityEngine;

namespace Garvotor.Sylania.Shared.UnityDelivery.Widgets.Scroll
{
    /// <summary>
    /// Fills a scrolled list with count items: each row's item is told when it shows an index
    /// (visible true) and when it stops showing one (visible false).
    /// </summary>
    public class RecyclerScrollPresenter<T> where T : Component, RecyclerViewItemSylania
    {
        private readonly RecyclerViewScrollSylania view;
        private readonly Action<T, int, bool> onVisibilityChanged;
        /// <summary>
        /// Number of rows currently active; HideRows reads it to decide where to stop.
        /// </summary>
        private int shown;

        public RecyclerScrollPresenter(RecyclerViewScrollSylania view, Action<T, int, bool> onVisibilityChanged)
        {
            this.view = view;
            this.onVisibilityChanged = onVisibilityChanged;
        }

        public void Show(int count, int startIndex)
        {
            // Only rows from count up to the old shown count get visible false. Rows below count
            // are initialized again and get visible true without a false first.
            HideRows(count);
            for (var index = 0; index < count; index++)
            {
                var row = view.Row(index);
                row.SetActive(true);
                var item = row.GetComponent<T>();
                item.Initialize();
                onVisibilityChanged(item, index, true);
            }
            shown = count;
            view.Show();
            // Jumps straight to startIndex once all rows exist and the list is visible.
            GoTo(startIndex, 0f);
        }

        public void Hide()
        {
            // Must run before shown is reset, because HideRows loops up to shown.
            HideRows(0);
            shown = 0;
            view.Hide();
        }

        public void GoTo(int index, float seconds)
        {
            // Example: with 5 rows shown, index 2 gives 2 / 4 = 0.5. With 0 or 1 rows the position
            // is 0, which avoids dividing by zero.
            view.ScrollTo(shown <= 1 ? 0f : (float) index / (shown - 1));
        }

        private void HideRows(int from)
        {
            for (var index = from; index < shown; index++)
            {
                var row = view.Row(index);
                onVisibilityChanged(row.GetComponent<T>(), index, false);
                row.SetActive(false);
            }
        }
    }
}
