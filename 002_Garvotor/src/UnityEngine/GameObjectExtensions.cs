namespace UnityEngine
{
    /// <summary>
    /// Layout helpers for a view just put under a parent.
    /// </summary>
    public static class GameObjectExtensions
    {
        /// <summary>
        /// Makes the object's RectTransform fill its parent.
        /// </summary>
        public static void Stretch(this GameObject gameObject)
        {
            var rectTransform = gameObject.GetComponent<RectTransform>();
            rectTransform.anchorMin = Vector2.zero;
            rectTransform.anchorMax = Vector2.one;
            rectTransform.offsetMin = Vector2.zero;
            rectTransform.offsetMax = Vector2.zero;
        }

        /// <summary>
        /// Pins the object's RectTransform to the top of its parent, as wide as the parent and
        /// height tall.
        /// </summary>
        public static void StretchTop(this GameObject gameObject, float height = 0)
        {
            var rectTransform = gameObject.GetComponent<RectTransform>();
            rectTransform.anchorMin = new Vector2(0, 1);
            rectTransform.anchorMax = Vector2.one;
            rectTransform.offsetMin = new Vector2(0, -height);
            rectTransform.offsetMax = Vector2.zero;
        }

        public static void ScaleOne(this GameObject gameObject)
        {
            gameObject.transform.localScale = Vector3.one;
        }
    }
}
