/*
 * Shows ranking items in a recycling scroll view that reuses a fixed pool of tiles rather than one
 * tile per item. Start takes the tiles from the scroll view, hides them and subscribes to its
 * cycle events. Items loaded before Start are bound there; items loaded later are bound in
 * LoadItems while the object is active.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UsersRanking.Widget;
using RecyclerViewScroll = Commons.UI.RecyclerViewScroll;
using UsersRanking.Presentation;

public class ItemListController : MonoBehaviour
{
    public RecyclerViewScroll RecyclerViewScroll;

    private IList<RankingItem> items = new List<RankingItem>();
    private IList<RecyclerViewItem> tiles;

    private void Start()
    {
        tiles = RecyclerViewScroll.Configure<RecyclerViewItem>();
        tiles.ToList().ForEach(tile => tile.Disable());

        SetOnCycle();

        if (items.Count <= 0) return;
        RecyclerViewScroll.SetScrollSize(items.Count);
        BindRecycler();
    }

    private void SetOnCycle()
    {
        RecyclerViewScroll.OnCycleNext += CycleNext;
        RecyclerViewScroll.OnCyclePrevious += CyclePrev;
    }

    public void LoadItems(IList<RankingItem> items)
    {
        this.items = items;

        if (gameObject.activeInHierarchy)
        {
            RecyclerViewScroll.SetScrollSize(items.Count);
            BindRecycler();
            RecyclerViewScroll.ResetScrollPosition();
        }
    }

    /// <summary>
    /// When scrolling forward, the first tile is rebound to the new index and moved to the end, so
    /// the list stays in screen order; CyclePrev does the mirror image at the front.
    /// </summary>
    private void CycleNext(int index)
    {
        var item = tiles.First();
        BindViewItem(item, index);
        tiles.Remove(item);
        tiles.Insert(tiles.Count, item);
    }

    private void CyclePrev(int index)
    {
        var item = tiles.Last();
        BindViewItem(item, index);
        tiles.Remove(item);
        tiles.Insert(0, item);
    }

    private void BindRecycler()
    {
        for (var i = 0; i < tiles.Count; i++)
        {
            BindViewItem(tiles[i], i);
        }
    }

    private void BindViewItem(RecyclerViewItem recyclerViewItem, int index)
    {
        // Indexes past the data hide the tile. For example, 3 items and 5 tiles leave tiles 3 and
        // 4 disabled.
        if (index >= items.Count)
        {
            recyclerViewItem.Disable();
        }
        else
        {
            recyclerViewItem.Enable();
            recyclerViewItem.Bind(items[index],index);
        }
    }
}
