/*
 * Hosts a RectTransform supplied by the CustomItem inside ContentHolder. Init swaps content:
 * current children are handed to the instantiateOutSide callback and hidden, or simply detached
 * when there is no callback. The new content is then re-parented, set to unit scale, stretched and
 * shown. Disabling the component also hands the children back, so they leave this row's active
 * content.
 */
using UnityEngine;
using Recyclers.Domain.Models;
using System;
using Recyclers.Utils.Extensions;

namespace Recyclers.Infraestructure.Views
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
            // ReferenceEquals bypasses Unity's overloaded equality, so only an actually null
            // Content reference stops drawing here.
            if (ContentHolder == null || customItem == null || ReferenceEquals(customItem.Content, null))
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
            if (TryToDetachChildensOutSide()) return;
            
            if (ContentHolder != null)
            {
                ContentHolder.DetachChildren();
            }
        }

        private bool TryToDetachChildensOutSide()
        {
            if (ContentHolder == null || instantiateOutSide == null) return false;
            
            // Each child is passed to the callback, which may re-parent it, and is then
            // deactivated.
            for (var i = 0; i < ContentHolder.childCount; i++)
            {
                var rectTransform = ContentHolder.GetChild(i).GetComponent<RectTransform>();
                instantiateOutSide(rectTransform);
                rectTransform.gameObject.SetActive(false);
            }

            // Returns true whenever the holder and callback both exist, even with no children, so
            // DetachChildren is not used in that case.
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
