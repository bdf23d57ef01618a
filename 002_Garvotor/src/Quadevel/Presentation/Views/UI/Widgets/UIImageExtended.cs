/*
 * Extends Unity's Image so that, after the base mesh is built, its geometry is squeezed into one
 * half of the RectTransform and a reflected copy fills the other half, horizontally, vertically or
 * both. When both flags are set, the vertical pass also copies the horizontally mirrored vertices,
 * giving four copies.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Serialization;
namespace Quadevel.Presentation.Views.UI.Widgets
{
    [AddComponentMenu("UI/Garvotor/Image Extended")]
    public class UIImageExtended : Image
    {
        [SerializeField]
        private bool m_MirrorHorizontal = false;
        [SerializeField]
        private bool m_MirrorVeritical = false;
        public bool MirrorHorizontal
        {
            get { return m_MirrorHorizontal; }
            set { m_MirrorHorizontal = value; }
        }

        public bool MirrorVertical
        {
            get { return m_MirrorVeritical; }
            set { m_MirrorVeritical = value; }
        }

        /// <summary>
        /// Runs after the base call because mirroring rewrites the vertices the base Image has just
        /// written.
        /// </summary>
        protected override void OnPopulateMesh(VertexHelper toFill)
        {
            base.OnPopulateMesh(toFill);
            UpdateMirror(toFill);
        }

        /// <summary>
        /// Mirror processing.
        /// </summary>
        /// <param name="toFill">To fill.</param>
        void UpdateMirror(VertexHelper toFill)
        {
            RectTransform rtc = transform as RectTransform;
            Rect r = rtc.rect;

            if (m_MirrorHorizontal)
            {
                int count = toFill.currentVertCount;
                for (int i = 0; i < count; i++)
                {
                    UIVertex vertex = new UIVertex();
                    toFill.PopulateUIVertex(ref vertex, i);

                    // Moves each vertex halfway toward the left edge: with xMin 0 and width 100, x
                    // 100 becomes 50 and x 0 stays 0.
                    vertex.position = new Vector3(vertex.position.x - (vertex.position.x - r.xMin) * 0.5f, vertex.position.y, vertex.position.z);

                    toFill.SetUIVertex(vertex, i);

                    // Reflects the squeezed vertex about the centre (x 50 stays 50, x 0 becomes
                    // 100), so the copy fills the right half.
                    vertex.position = new Vector3(vertex.position.x + (rtc.rect.center.x - vertex.position.x) * 2, vertex.position.y, vertex.position.z);

                    toFill.AddVert(vertex);
                }

                // Each group of four copied vertices becomes two triangles; leftover vertices,
                // when count is not a multiple of four, get none.
                for (int i = count / 4; i > 0; i--)
                {
                    toFill.AddTriangle(count, count + 1, count + 2);
                    toFill.AddTriangle(count + 2, count + 3, count);

                    count += 4;
                }
            }

            if (m_MirrorVeritical)
            {
                int count = toFill.currentVertCount;
                for (int i = 0; i < count; i++)
                {
                    UIVertex vertex = new UIVertex();
                    toFill.PopulateUIVertex(ref vertex, i);

                    // Same scheme on y: vertices are pulled halfway toward the top edge, and the
                    // reflected copies fill the bottom half.
                    vertex.position = new Vector3(vertex.position.x, vertex.position.y + (r.yMax - vertex.position.y) * 0.5f, vertex.position.z);

                    toFill.SetUIVertex(vertex, i);

                    vertex.position = new Vector3(vertex.position.x, vertex.position.y + (rtc.rect.center.y - vertex.position.y) * 2, vertex.position.z);

                    toFill.AddVert(vertex);
                }

                for (int i = count / 4; i > 0; i--)
                {
                    toFill.AddTriangle(count, count + 1, count + 2);
                    toFill.AddTriangle(count + 2, count + 3, count);
                    count += 4;
                }
            }
        }
    }
}
