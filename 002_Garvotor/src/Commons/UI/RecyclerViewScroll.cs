using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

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
