/*
 * Lists the active children of a GameObject, dropping any that carry a component of a blacklisted
 * type, and orders them so the one drawn on top comes first. The order compares sorting layer
 * value, then canvas sorting order, then position in the filtered list, each from highest to
 * lowest. Children without a Canvas count as 0 for both canvas keys.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garvotor.Sylania.Utils;
using UnityEngine;

namespace Garvotor.Sylania.Shared.UnityDelivery
{
    public static class ChildrenProvider
    {
        private const int DefaultSortingOrderInLayer = 0;
        private const int DefaultSortingLayerOrder = 0;

        private static List<GameObject> GetActiveChildren(GameObject parent, List<Type> blacklist)
        {
            var children = GetActiveChildren(parent);
            return children.Where(IsNotBlackListed(blacklist)).ToList();
        }

        public static IEnumerable<GameObject> GetActiveChildrenSortedByPriority(GameObject parent, List<Type> blacklist)
        {
            var children = GetActiveChildren(parent, blacklist);

            // Example: with children A (layer value 0, order 5) and B (layer value 0, order 2), A
            // comes first; on a full tie, the child later in the filtered list comes first.
            return children.OrderByDescending(LayerOrder)
                .ThenByDescending(SortingOrder)
                .ThenByDescending(screen => HierarchyOrder(screen, children))
                .ToList();
        }

        private static IEnumerable<GameObject> GetActiveChildren(GameObject parent)
        {
            return parent.GetActiveChilds();
        }

        private static Func<GameObject, bool> IsNotBlackListed(List<Type> blacklist)
        {
            // A child is kept only if it has no component of any listed type; an empty blacklist
            // keeps every child.
            return screen => blacklist.All(type => screen.GetComponent(type) == null);
        }

        private static int LayerOrder(GameObject screen)
        {
            var screenCanvas = screen.GetComponent<Canvas>();
            if (screenCanvas == null)
                return DefaultSortingOrderInLayer;

            var layers = SortingLayer.layers.ToList();
            var layerName = screenCanvas.sortingLayerName;
            // First throws if the canvas's sorting layer name matches none of SortingLayer.layers.
            return layers.First(layer => layer.name == layerName).value;
        }

        private static int SortingOrder(GameObject screen)
        {
            var screenCanvas = screen.GetComponent<Canvas>();
            return screenCanvas == null ? DefaultSortingLayerOrder : screenCanvas.sortingOrder;
        }

        private static int HierarchyOrder(GameObject screen, IList<GameObject> screens)
        {
            // IndexOf is run for each child inside the sort, so the cost grows with the square of
            // the child count.
            return screens.IndexOf(screen);
        }
    }
}
