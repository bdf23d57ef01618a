// Stands in for UnityEngine.Rect.
using System;

namespace UnityEngine
{
    [Serializable]
    public partial struct Rect : IEquatable<Rect>
    {
        private float xPosition;
        private float yPosition;
        private float rectWidth;
        private float rectHeight;

        public Rect(float x, float y, float width, float height)
        {
            xPosition = x;
            yPosition = y;
            rectWidth = width;
            rectHeight = height;
        }

        public Rect(Vector2 position, Vector2 size) : this(position.x, position.y, size.x, size.y)
        {
        }

        public static Rect zero
        {
            get { return new Rect(0f, 0f, 0f, 0f); }
        }

        public float x
        {
            get { return xPosition; }
            set { xPosition = value; }
        }

        public float y
        {
            get { return yPosition; }
            set { yPosition = value; }
        }

        public float width
        {
            get { return rectWidth; }
            set { rectWidth = value; }
        }

        public float height
        {
            get { return rectHeight; }
            set { rectHeight = value; }
        }

        public Vector2 position
        {
            get { return new Vector2(xPosition, yPosition); }
            set
            {
                xPosition = value.x;
                yPosition = value.y;
            }
        }

        public Vector2 size
        {
            get { return new Vector2(rectWidth, rectHeight); }
            set
            {
                rectWidth = value.x;
                rectHeight = value.y;
            }
        }

        public Vector2 center
        {
            get { return new Vector2(xPosition + rectWidth / 2f, yPosition + rectHeight / 2f); }
        }

        public Vector2 min
        {
            get { return new Vector2(xMin, yMin); }
        }

        public Vector2 max
        {
            get { return new Vector2(xMax, yMax); }
        }

        /// <summary>
        /// Takes the smaller edge, so a negative width swaps the sides. In Unity, xMin is always x
        /// and xMax is always x + width.
        /// </summary>
        public float xMin
        {
            get { return Math.Min(xPosition, xPosition + rectWidth); }
        }

        public float yMin
        {
            get { return Math.Min(yPosition, yPosition + rectHeight); }
        }

        public float xMax
        {
            get { return Math.Max(xPosition, xPosition + rectWidth); }
        }

        public float yMax
        {
            get { return Math.Max(yPosition, yPosition + rectHeight); }
        }

        public static Rect MinMaxRect(float xmin, float ymin, float xmax, float ymax)
        {
            return new Rect(xmin, ymin, xmax - xmin, ymax - ymin);
        }

        public bool Contains(Vector2 point)
        {
            return point.x >= xMin && point.x < xMax && point.y >= yMin && point.y < yMax;
        }

        public bool Contains(Vector3 point)
        {
            return Contains(new Vector2(point.x, point.y));
        }

        public bool Overlaps(Rect other)
        {
            return other.xMax > xMin && other.xMin < xMax && other.yMax > yMin && other.yMin < yMax;
        }

        public static bool operator ==(Rect a, Rect b)
        {
            return a.Equals(b);
        }

        public static bool operator !=(Rect a, Rect b)
        {
            return !a.Equals(b);
        }

        public bool Equals(Rect other)
        {
            return x.Equals(other.x) && y.Equals(other.y) && width.Equals(other.width) && height.Equals(other.height);
        }

        public override bool Equals(object other)
        {
            return other is Rect && Equals((Rect)other);
        }

        public override int GetHashCode()
        {
            return x.GetHashCode() ^ (width.GetHashCode() << 2) ^ (y.GetHashCode() >> 2) ^ (height.GetHashCode() >> 1);
        }

        public override string ToString()
        {
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", x, y, width, height);
        }
    }
}
