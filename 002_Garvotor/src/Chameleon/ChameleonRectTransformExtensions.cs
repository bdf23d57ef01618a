/*
 * Extension methods that read, write and reset the six layout values of a RectTransform: both
 * anchors, both offsets, the pivot and the anchored position. The values can be saved into
 * RectTransformInfo and written back later, or copied straight to another rect. The rect can also
 * be reset so it fills its parent, or so it forms a strip along the parent's bottom edge.
 */
using UnityEngine;



namespace Chameleon {
    public static class ChameleonRectTransformExtensions {
        
        public struct RectTransformInfo {
            public Vector2 anchorMin;
            public Vector2 anchorMax;
            public Vector2 offsetMax;
            public Vector2 offsetMin;
            public Vector2 pivot;
            public Vector2 anchoredPosition;
        }
        
        public static RectTransformInfo GetInfo(this RectTransform rectTransform) {
            return new RectTransformInfo() {
                anchorMin = rectTransform.anchorMin,
                anchorMax = rectTransform.anchorMax,
                offsetMax = rectTransform.offsetMax,
                offsetMin = rectTransform.offsetMin,
                pivot = rectTransform.pivot,
                anchoredPosition = rectTransform.anchoredPosition,
            };
        }
        
        public static void ApplyInfo(this RectTransform rectTransform, RectTransformInfo info) {
            rectTransform.anchorMin = info.anchorMin;
            rectTransform.anchorMax = info.anchorMax;
            rectTransform.offsetMax = info.offsetMax;
            rectTransform.offsetMin = info.offsetMin;
            rectTransform.pivot = info.pivot;
            // anchoredPosition is written last so the saved position holds, since Unity derives
            // the offsets and the anchored position from each other.
            rectTransform.anchoredPosition = info.anchoredPosition;
        }

        /// <summary>
        /// Anchors at the parent's corners with zero offsets make the rect cover its parent
        /// exactly.
        /// </summary>
        public static void Stretchify(this RectTransform rectTransform) {
            rectTransform.anchorMin = new Vector2( 0,  0);
            rectTransform.anchorMax = new Vector2( 1f, 1f);
            rectTransform.offsetMax = Vector2.zero;
            rectTransform.offsetMin = Vector2.zero;
            rectTransform.pivot = new Vector2(0.5f, 0.5f);
            rectTransform.anchoredPosition = Vector2.zero;
        }

        public static void Clone(this RectTransform origin, RectTransform target) {
            // A null target is ignored, but origin must not be null.
            if (target == null) {
                return;
            }
            
            target.anchorMin = origin.anchorMin;
            target.anchorMax = origin.anchorMax;
            target.offsetMax = origin.offsetMax;
            target.offsetMin = origin.offsetMin;
            target.pivot = origin.pivot;
            target.anchoredPosition = origin.anchoredPosition;
        }

        /// <summary>
        /// int.MinValue marks an omitted height, and then the current offsetMax.y is kept. With the
        /// anchors on the parent's bottom edge and offsetMin at zero, offsetMax.y is the strip's
        /// height: 5 gives a full-width strip 5 units tall.
        /// </summary>
        public static void StretchifyToBottom(this RectTransform rectTransform, float height = int.MinValue) {
            rectTransform.anchorMin = new Vector2( 0,  0);
            rectTransform.anchorMax = new Vector2( 1,  0);
            rectTransform.offsetMax = new Vector2( 0, height != int.MinValue ? height : rectTransform.offsetMax.y);
            rectTransform.offsetMin = Vector2.zero;
            rectTransform.pivot = new Vector2(0.5f,  0);
        }
    }
}
