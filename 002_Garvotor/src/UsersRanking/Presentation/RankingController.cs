/*
 * Shows a ranking through a fixed set of row tiles that a RecyclerViewScroll reuses as the list
 * scrolls. DidLoad gets the tiles and must run before ShowRanking. ShowRanking takes the model's
 * items, resets the scroll and binds tile i to item i. While scrolling, each cycle event moves one
 * tile from one end of tiles to the other and rebinds it to the new index.
 */
using System.Collections.Generic;
using System.Linq;
using Commons.UI;
using UnityEngine;

namespace UsersRanking.Presentation
{
    /// <summary>
    /// A ranking list: a recycler of ranking rows bound to the model's items, one row per item in
    /// view.
    /// </summary>
    public class RankingController : MonoBehaviour, RankingView
    {
        public RecyclerViewScroll RecyclerViewScroll;

        private RankingPresenter presenter;
        private List<RankingItemController> tiles;
        private List<RankingItemViewModel> items = new List<RankingItemViewModel>();

        public void Initialize(RankingPresenter presenter)
        {
            this.presenter = presenter;
        }

        public void SetContainer(Transform container)
        {
            transform.SetParent(container, false);
        }

        public void DidLoad()
        {
            tiles = RecyclerViewScroll.Configure<RankingItemController>();
            // Scrolling forward rebinds the first tile to index and moves it to the end; any
            // nonzero position means the end.
            RecyclerViewScroll.OnCycleNext += index => Cycle(tiles.First(), index, tiles.Count);
            RecyclerViewScroll.OnCyclePrevious += index => Cycle(tiles.Last(), index, 0);
        }

        public void DidAppear()
        {
            presenter.DidAppear();
        }

        public void WillDisappear()
        {
            presenter.WillDisappear();
        }

        public void DidUnload()
        {
        }

        public void ShowRanking(RankingViewModel model)
        {
            items = model.Items;
            RecyclerViewScroll.SetScrollSize(items.Count);
            RecyclerViewScroll.ResetScrollPosition();
            for (var i = 0; i < tiles.Count; i++)
            {
                Bind(tiles[i], i);
            }
        }

        private void Cycle(RankingItemController tile, int index, int position)
        {
            Bind(tile, index);
            tiles.Remove(tile);
            tiles.Insert(position == 0 ? 0 : tiles.Count, tile);
        }

        private void Bind(RankingItemController tile, int index)
        {
            // Tiles past the last item are hidden: with 3 items and 5 tiles, tiles 3 and 4 are
            // hidden.
            tile.SetActive(index < items.Count);
            if (index < items.Count)
            {
                tile.Bind(items[index], index);
            }
        }
    }
}
