// Stands in for UnityEngine.RectTransform: a Transform with anchors, pivot and size; its rect follows the parent's.
using System;

namespace UnityEngine
{
    public sealed partial class RectTransform : Transform
    {
        public enum Edge
        {
            Left = 0,
            Right = 1,
            Top = 2,
            Bottom = 3
        }

        public enum Axis
        {
            Horizontal = 0,
            Vertical = 1
        }

        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);

        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);

        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);

        public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);

        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        public Vector3 anchoredPosition3D
        {
            get { return localPosition; }
            set { localPosition = value; }
        }

        public Vector2 offsetMin
        {
            get { return anchoredPosition - Vector2.Scale(sizeDelta, pivot); }
            set
            {
                var offset = value - offsetMin;
                sizeDelta -= offset;
                anchoredPosition += Vector2.Scale(offset, Vector2.one - pivot);
            }
        }

        public Vector2 offsetMax
        {
            get { return anchoredPosition + Vector2.Scale(sizeDelta, Vector2.one - pivot); }
            set
            {
                var offset = value - offsetMax;
                sizeDelta += offset;
                anchoredPosition += Vector2.Scale(offset, pivot);
            }
        }

        public Rect rect
        {
            get
            {
                var size = ParentSize();
                var width = size.x * (anchorMax.x - anchorMin.x) + sizeDelta.x;
                var height = size.y * (anchorMax.y - anchorMin.y) + sizeDelta.y;
                return new Rect(-pivot.x * width, -pivot.y * height, width, height);
            }
        }

        private Vector2 ParentSize()
        {
            var parentRect = parent as RectTransform;
            if (parentRect == null || GetComponent<Canvas>() != null)
            {
                return new Vector2(Screen.width, Screen.height);
            }
            return parentRect.rect.size;
        }

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            var parentSize = ParentSize();
            var delta = sizeDelta;
            if (axis == Axis.Horizontal)
            {
                delta.x = size - parentSize.x * (anchorMax.x - anchorMin.x);
            }
            else
            {
                delta.y = size - parentSize.y * (anchorMax.y - anchorMin.y);
            }
            sizeDelta = delta;
        }

        public void SetInsetAndSizeFromParentEdge(Edge edge, float inset, float size)
        {
            var axis = edge == Edge.Left || edge == Edge.Right ? 0 : 1;
            var end = edge == Edge.Top || edge == Edge.Right;
            var anchorValue = end ? 1f : 0f;
            var min = anchorMin;
            var max = anchorMax;
            min[axis] = anchorValue;
            max[axis] = anchorValue;
            anchorMin = min;
            anchorMax = max;
            var delta = sizeDelta;
            delta[axis] = size;
            sizeDelta = delta;
            var position = anchoredPosition;
            position[axis] = end ? -inset - size * (1f - pivot[axis]) : inset + size * pivot[axis];
            anchoredPosition = position;
        }

        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            GetLocalCorners(fourCornersArray);
            for (var i = 0; i < 4; i++)
            {
                fourCornersArray[i] = TransformPoint(fourCornersArray[i]);
            }
        }

        public void GetLocalCorners(Vector3[] fourCornersArray)
        {
            var area = rect;
            fourCornersArray[0] = new Vector3(area.xMin, area.yMin, 0f);
            fourCornersArray[1] = new Vector3(area.xMin, area.yMax, 0f);
            fourCornersArray[2] = new Vector3(area.xMax, area.yMax, 0f);
            fourCornersArray[3] = new Vector3(area.xMax, area.yMin, 0f);
        }

        /// <summary>
        /// Does nothing. This stub works out rect again on every read, so it has no cached layout
        /// to refresh as Unity does.
        /// </summary>
        public void ForceUpdateRectTransforms()
        {
        }
    }
}
