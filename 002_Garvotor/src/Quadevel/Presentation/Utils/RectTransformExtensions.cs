using UnityEngine;

namespace Quadevel.Presentation.Utils
{
    public static class RectTransformExtensions
    {
        /// <summary>
        /// The rectangle of this transform in the local space of another, to test if one shows
        /// inside the other.
        /// </summary>
        public static Rect RectRelativeTo(this RectTransform rectTransform, RectTransform other)
        {
            var corners = new Vector3[4];
            rectTransform.GetWorldCorners(corners);
            var min = other.InverseTransformPoint(corners[0]);
            var max = other.InverseTransformPoint(corners[2]);
            return new Rect(min.x, min.y, max.x - min.x, max.y - min.y);
        }

        /// <summary>
        /// Anchors the object to its parent's top edge, as wide as the parent.
        /// </summary>
        public static void StretchTop(this GameObject gameObject)
        {
            var rectTransform = gameObject.GetComponent<RectTransform>();
            rectTransform.anchorMin = new Vector2(0, 1);
            rectTransform.anchorMax = new Vector2(1, 1);
            rectTransform.pivot = new Vector2(0.5f, 1);
            rectTransform.offsetMin = new Vector2(0, rectTransform.offsetMin.y);
            rectTransform.offsetMax = new Vector2(0, rectTransform.offsetMax.y);
        }
    }
}
