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
    }
}
