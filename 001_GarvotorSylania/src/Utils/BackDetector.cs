/*
 * Handles the Escape key, which is also the Android back button, for screens that are active
 * children of this object. On each press it sorts those screens so the topmost drawn comes first:
 * by canvas sorting layer, then sorting order, then later position in the child list. It offers
 * the back press to each screen in that order. A screen with a CustomBackHandler may decline by
 * returning false, which passes the press to the next screen; any other screen consumes it,
 * calling OnBack on its BackAble if it has one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Functional.Maybe;
using UnityEngine;

namespace Garvotor.Sylania.Utils
{
    public class BackDetector : MonoBehaviour
    {
        
        private const int DEFAULT_SORTING_ORDER_IN_LAYER = 0;
        private const int DEFAULT_SORTING_LAYER_ORDER = 0;

        /// <summary>
        /// Screens carrying a component of any listed type are skipped; the list is static and so
        /// shared by every instance.
        /// </summary>
        private static readonly List<Type> blacklist = new List<Type>();

        private void Update()
        {
            if (!IsBackPressed()) return;

            var screens = GetActiveScreens();
            var sortedScreens = SortByPriority(screens);
            
            // FirstMaybe stops at the first screen for which ExecuteBack returns true, so screens
            // after it never see the press.
            sortedScreens.FirstMaybe(ExecuteBack);
        }
        
        private static bool ExecuteBack(GameObject screen)
        {
            var backAble = GetCustomBackHandler(screen);
            return 
                backAble.Select(customBackHandler => customBackHandler.BackHandled())
                        .OrElse(() => HandleBack(screen));
        }

        private static bool HandleBack(GameObject screen)
        {
            var action = GetBackAble(screen);
            action.Do(backAble => backAble.OnBack());

            // Returns true even when the screen has no BackAble, so such a screen still swallows
            // the press.
            return true;
        }

        private static Maybe<BackAble> GetBackAble(GameObject gameObject)
        {
            var components = gameObject.GetComponents<MonoBehaviour>();
            return components.Select(monoBehaviour => monoBehaviour as BackAble)
                .FirstMaybe(backable => backable != null);
        }
        
        private static Maybe<CustomBackHandler> GetCustomBackHandler(GameObject gameObject)
        {
            var components = gameObject.GetComponents<MonoBehaviour>();
            return components.Select(monoBehaviour => monoBehaviour as CustomBackHandler)
                .FirstMaybe(backable => backable != null);
        }
        
        private static bool IsBackPressed()
        {
            return Input.GetKeyDown(KeyCode.Escape);
        }
        
        private List<GameObject> GetActiveScreens()
        {
            return gameObject.GetActiveChilds()
                .Where(IsNotBlackListed())
                .ToList();
        }

        private static List<GameObject> SortByPriority(List<GameObject> screens)
        {
            // Example: a canvas on a higher sorting layer outranks one with sortingOrder 10 on a
            // lower layer; a screen with no Canvas counts as 0 for both layer and order.
            return screens.OrderByDescending(LayerOrder)
                .ThenByDescending(SortingOrder)
                .ThenByDescending(screen => HierarchyOrder(screen, screens))
                .ToList();
        }

        private static Func<GameObject, bool> IsNotBlackListed()
        {
            return screen => blacklist.All(type => screen.GetComponent(type) == null);
        }

        private static int LayerOrder(GameObject screen)
        {
            var canvas = screen.GetComponent<Canvas>();
            if (canvas == null)
                return DEFAULT_SORTING_LAYER_ORDER;

            var layers = SortingLayer.layers.ToList();
            var layerName = canvas.sortingLayerName;
            // Uses the layer's value, its position among the project's sorting layers, so later
            // layers rank higher.
            return layers.First(layer => layer.name == layerName).value;
        }

        private static int SortingOrder(GameObject screen)
        {
            var canvas = screen.GetComponent<Canvas>();
            return canvas == null ? DEFAULT_SORTING_ORDER_IN_LAYER : canvas.sortingOrder;
        }

        private static int HierarchyOrder(GameObject screen, List<GameObject> screens)
        {
            // Index in the unsorted list, so on ties the later child comes first.
            return screens.IndexOf(screen);
        }
    }

}
