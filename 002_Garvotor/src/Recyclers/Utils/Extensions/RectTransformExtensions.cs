using NativeInput.Utils.Extensions;
using UnityEngine;

namespace Recyclers.Utils.Extensions
{
    public static class RectTransformExtensions
    {
        /// <summary>
        /// Gives the target this transform's anchors, offsets, pivot and position (the native
        /// input's CopyRectTransform).
        /// </summary>
        public static void Clone(this RectTransform source, RectTransform target)
        {
            source.gameObject.CopyRectTransform(target.gameObject);
        }
    }
}
