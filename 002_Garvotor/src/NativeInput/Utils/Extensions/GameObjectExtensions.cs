/*
 * Makes one GameObject's RectTransform match another's. It copies anchors, offsets, pivot and
 * anchored position onto the target, and leaves both untouched if either lacks a RectTransform.
 */
using UnityEngine;

namespace NativeInput.Utils.Extensions
{
    public static class GameObjectExtensions
    {
        public static void CopyRectTransform(this GameObject gameObject, GameObject toOverride)
        {
            var myRect = gameObject.GetComponent<RectTransform>();
            var theirRect = toOverride.GetComponent<RectTransform>();

            if (myRect == null || theirRect == null)
            {
                return;
            }

            // The anchors are set first because offsetMin and offsetMax are measured from the
            // anchors. Copying them in the other order would place the target relative to its old
            // anchors.
            theirRect.anchorMin = myRect.anchorMin;
            theirRect.anchorMax = myRect.anchorMax;
            theirRect.offsetMax = myRect.offsetMax;
            theirRect.offsetMin = myRect.offsetMin;
            theirRect.pivot = myRect.pivot;
            theirRect.anchoredPosition = myRect.anchoredPosition;
        }
    }
}
