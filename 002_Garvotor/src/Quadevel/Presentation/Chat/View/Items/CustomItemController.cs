/*
 * Hosts a chat item's externally supplied Content inside ContentHolder. Init stores the item and
 * an optional callback, empties the holder, then parents, rescales, stretches and activates
 * Content; Awake repeats the draw attempt in case Init ran first. When a callback is set, children
 * leaving the holder on Init or on disable are passed to it and deactivated; without one, they are
 * simply detached.
 */
using System;
using Quadevel.Core.Utils.Extensions;
using Quadevel.Presentation.Chat.Model;
using UnityEngine;

namespace Quadevel.Presentation.Chat.View.Items
{
    public class CustomItemController : MonoBehaviour
    {
        public RectTransform ContentHolder;
        private CustomItem customItem;
        private Action<RectTransform> instantiateOutSide;

        private void Awake()
        {
            TryToDraw();
        }

        private void TryToDraw()
        {
            // ReferenceEquals tests only for a true null and skips Unity's overloaded null check,
            // so a destroyed but still referenced Content passes.
            var shouldDraw = ContentHolder != null && customItem != null && !ReferenceEquals(customItem.Content, null);

            if (!shouldDraw)
            {
                return;
            }

            customItem.Content.SetParent(ContentHolder);
            customItem.Content.localScale = Vector3.one;
            customItem.Content.gameObject.Stretch();
            customItem.Content.gameObject.SetActive(true);
        }

        public void Init(CustomItem item, Action<RectTransform> instantiateOutSide)
        {
            customItem = item;
            this.instantiateOutSide = instantiateOutSide;
            CleanContentHolder();
            TryToDraw();
        }

        private void CleanContentHolder()
        {
            if (TryToDetachChildensOutSide())
            {
                return;
            }

            if (ContentHolder != null) ContentHolder.DetachChildren();
        }

        /// <summary>
        /// Returns true whenever the holder and the callback exist, even when there are no
        /// children, so CleanContentHolder then skips DetachChildren; the holder does not unparent
        /// them itself, it only deactivates each one after the callback.
        /// </summary>
        private bool TryToDetachChildensOutSide()
        {
            if (ContentHolder == null || instantiateOutSide == null)
            {
                return false;
            }

            for (var i = 0; i < ContentHolder.childCount; i++)
            {
                var rectTransform = ContentHolder.GetChild(i).GetComponent<RectTransform>();
                instantiateOutSide(rectTransform);
                rectTransform.gameObject.SetActive(false);
            }

            return true;
        }

        private void OnDisable()
        {
            TryToDetachChildensOutSide();
        }

        public CustomItem GetCustomItem()
        {
            return customItem;
        }

        public GameObject GetGameObject()
        {
            return gameObject;
        }
    }
}
