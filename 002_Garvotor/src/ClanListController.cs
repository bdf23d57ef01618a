/*
 * Shows a clan ranking in a recycled scroll list with a fixed pool of tiles. OnCreate takes the
 * tiles and hooks the cycle events. LoadClansRanking stores the models and an optional clan to
 * highlight, then binds the tiles. As the list scrolls, tiles are rebound at one end of the pool
 * and moved to the other. Item clicks pass the model at the clicked position to the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Clans.Items;
using Almenix.Presentation.Clans.Models;
using Almenix.Presentation.Navigations;
using Almenix.Utils;
using Commons.UI;
using Functional.Maybe;
using UnityEngine;

public class ClanListController : ScreenLifeCycle
{
    public RecyclerViewScroll RecyclerViewScroll;
    private List<ClansRankingRecyclerViewItem> tiles = new List<ClansRankingRecyclerViewItem>();
    private IList<IClanViewModel> modelList = new List<IClanViewModel>();
    private Maybe<IClanViewModel> highlightClan;

    public override void OnCreate(Bundle bundle)
    {
        base.OnCreate(bundle);
        tiles = RecyclerViewScroll.Configure<ClansRankingRecyclerViewItem>();
        SetOnCycle();
    }

    /// <summary>
    /// The highlight is stored before binding, because BindViewItem reads it. The scroll is reset
    /// after binding, so the view starts at the top of the new data.
    /// </summary>
    public void LoadClansRanking(IList<IClanViewModel> ranking, Maybe<IClanViewModel> highlightClan)
    {
        modelList = ranking;
        RecyclerViewScroll.SetScrollSize(modelList.Count);
        this.highlightClan = highlightClan;
        BindRecycler();
        RecyclerViewScroll.ResetScrollPosition();
    }

    /// <summary>
    /// Hides every tile until data is bound. The handler casts the model at the clicked position,
    /// so models reachable by clicks must be ClanItemViewModel.
    /// </summary>
    public void SetOnClickItemAction(Action<ClanItemViewModel, int> action)
    {
        foreach (var tile in tiles)
        {
            tile.gameObject.SetActive(false);
            tile.SetOnClick((viewItem, position) => { action.Invoke((ClanItemViewModel) modelList[position], position); });
        }
    }

    /// <summary>
    /// Parents the list under the given transform, resets its scale and position, stretches it to
    /// fill the parent, then shows it.
    /// </summary>
    public void ConfigureGameObject(Transform transform)
    {
        gameObject.transform.SetParent(transform);
        gameObject.transform.localScale = Vector3.one;
        gameObject.transform.localPosition = Vector3.zero;
        gameObject.Stretch();
        gameObject.SetActive(true);
    }

    private void BindRecycler()
    {
        for (var i = 0; i < tiles.Count; i++)
        {
            BindViewItem(tiles[i], i);
        }
    }

    private void SetOnCycle()
    {
        RecyclerViewScroll.OnCycleNext += CycleNext;
        RecyclerViewScroll.OnCyclePrevious += CyclePrev;
    }

    /// <summary>
    /// The first tile scrolled out of view, so it shows the new index and moves to the end: [A,B,C]
    /// with index 3 becomes [B,C,A].
    /// </summary>
    private void CycleNext(int index)
    {
        var recyclerView = tiles.First();
        BindViewItem(recyclerView, index);
        tiles.Remove(recyclerView);
        tiles.Insert(tiles.Count, recyclerView);
    }

    private void CyclePrev(int index)
    {
        var recyclerView = tiles.Last();
        BindViewItem(recyclerView, index);
        tiles.Remove(recyclerView);
        tiles.Insert(0, recyclerView);
    }

    /// <summary>
    /// Tiles whose index is past the ranking are hidden. With 3 clans and 6 tiles, tiles 3 to 5 are
    /// deactivated.
    /// </summary>
    private void BindViewItem(ClansRankingRecyclerViewItem viewItem, int index)
    {
        if (!(index < modelList.Count))
        {
            viewItem.gameObject.SetActive(false);
            return;
        }

        viewItem.gameObject.SetActive(true);
        viewItem.Bind(modelList[index], index, IsHighlightClan(index));
    }

    /// <summary>
    /// False when no clan is highlighted. Otherwise the highlight clan is compared to the model at
    /// this index with Equals.
    /// </summary>
    private bool IsHighlightClan(int index)
    {
        return highlightClan.Select(clan => clan.Equals(modelList[index])).OrElseDefault();
    }

    public override void OnPause()
    {
    }

    public override void OnResume(string referral)
    {
    }
}
