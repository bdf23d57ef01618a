using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UniRx;
using UniRx.Triggers;

namespace Commons.UI
{
    /// <summary>
    /// A scrolled list that reuses its tiles: the tiles are the children the prefab holds; when the
    /// list scrolls past one end, the tile leaving is told the index of the item to show at the
    /// other end (OnCycleNext / OnCyclePrevious).
    /// </summary>
    public class RecyclerViewScroll : MonoBehaviour
    {
        public event Action<int> OnCycleNext = delegate { };
        public event Action<int> OnCyclePrevious = delegate { };

        public ScrollRect RecyclerScroll;

        private int size;
        private int firstShown;
        private List<Component> shownTiles = new List<Component>();
        private CompositeDisposable configured = new CompositeDisposable();

        /// <summary>
        /// Index of the item the first tile shows.
        /// </summary>
        public int FirstIndex
        {
            get { return firstShown; }
        }

        public List<T> Configure<T>()
        {
            var tiles = GetComponentsInChildren<T>(true).ToList();
            foreach (var tile in tiles.OfType<RecyclerViewItem>())
            {
                tile.Initialize();
            }
            shownTiles = tiles.OfType<Component>().ToList();
            return tiles;
        }

        /// <summary>
        /// The tiles show the models from FirstIndex on and those past the last model are hidden:
        /// bindItemView fills a tile (tile, tile index, model index), onHideItemView runs on a tile
        /// before it is filled again, a tap on a shown tile calls onClickItemView and a scroll calls
        /// onHideAll.
        /// </summary>
        public void Configure<T>(int items, Action<T, int, int> bindItemView, Action<T, int, int> onClickItemView = null,
            Action<T, int, int> onHideItemView = null, Action onHideAll = null) where T : Component
        {
            size = items;
            configured.Dispose();
            configured = new CompositeDisposable();
            var tiles = Configure<T>();
            for (var tileIndex = 0; tileIndex < tiles.Count; tileIndex++)
            {
                var tile = tiles[tileIndex];
                var position = tileIndex;
                var modelIndex = firstShown + tileIndex;
                onHideItemView?.Invoke(tile, position, modelIndex);
                tile.gameObject.SetActive(modelIndex < items);
                if (modelIndex < items)
                {
                    bindItemView(tile, position, modelIndex);
                    configured.Add(tile.OnPointerClickAsObservable()
                        .Subscribe(_ => onClickItemView?.Invoke(tile, position, modelIndex)));
                }
            }
            if (onHideAll != null && RecyclerScroll != null)
            {
                UnityAction<Vector2> hideAll = _ => onHideAll();
                RecyclerScroll.onValueChanged.AddListener(hideAll);
                configured.Add(Disposable.Create(() => RecyclerScroll.onValueChanged.RemoveListener(hideAll)));
            }
        }

        /// <summary>
        /// The tiles the last Configure found.
        /// </summary>
        public List<T> GetTiles<T>()
        {
            return shownTiles.OfType<T>().ToList();
        }

        public void SetScrollSize(int size)
        {
            this.size = size;
        }

        public void ResetScrollPosition()
        {
            firstShown = 0;
        }

        /// <summary>
        /// Draws the tile shown at tileIndex (counted from the top) above its siblings, so its
        /// context menu is not covered.
        /// </summary>
        public void SendToFront(int tileIndex)
        {
            if (tileIndex >= 0 && tileIndex < shownTiles.Count)
            {
                shownTiles[tileIndex].transform.SetAsLastSibling();
            }
        }
    }
}
