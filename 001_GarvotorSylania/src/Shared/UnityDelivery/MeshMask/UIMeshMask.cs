/*
 * A mesh effect for a RawImage that replaces the generated quad with the polygon in Vertices,
 * triangulated by Triangulator. Each vertex in 0–1 space becomes the UV as it is and, scaled into
 * the RectTransform rect, the position, so the texture is cut to the polygon. Fewer than three
 * vertices reset the polygon to the unit quad.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.Shared.UnityDelivery.MeshMask
{
    [AddComponentMenu("UI/Effects/Garvotor/MeshMask", 14), RequireComponent(typeof(RawImage))]
    public class UIMeshMask : BaseMeshEffect
    {
        /// <summary>
        /// Number of triangles emitted by the last ModifyMesh.
        /// </summary>
        public int TrisCount { get; private set; }

        /// <summary>
        /// Normalized 0–1 coordinates across the rect, where (0,0) is its xMin/yMin corner.
        /// </summary>
        public List<Vector2> Vertices = new List<Vector2>();

        private const int TriVerticesCount = 3;
        private RawImage _rawImage;

        private Triangulator _triangulator;

        public UIMeshMask()
        {
            _triangulator = new Triangulator(Vertices);
            CreateQuad();
        }

        private void CreateQuad()
        {
            Vertices.Clear();
            Vertices.Add(new Vector2(0, 1));
            Vertices.Add(new Vector2(1, 1));
            Vertices.Add(new Vector2(1, 0));
            Vertices.Add(new Vector2(0, 0));
        }

        protected override void Awake()
        {
            _rawImage = gameObject.GetComponent<RawImage>();
            base.Awake();
        }

        public override void ModifyMesh(VertexHelper vh)
        {
            // Skips the effect when it is inactive or the graphic produced no vertices.
            if (!IsActive() || vh.currentVertCount <= 0)
                return;

            vh.Clear();

            var area = GetArea();

            if (Vertices.Count < TriVerticesCount)
                CreateQuad();

            // Deserialization can replace the Vertices list after construction, so bind to the current one.
            _triangulator = new Triangulator(Vertices);
            var indices = _triangulator.Triangulate();

            TrisCount = indices.Length / TriVerticesCount;

            // Each index emits its own vertex, so shared corners are duplicated and triangle k
            // uses vertices 3k to 3k+2. On a 200x100 rect with xMin -100 and yMin -50, the point
            // (0.5,1) lands at (0,50).
            foreach (var i in indices)
            {
                var vertex = (Vector3)Vertices[i];

                var uiVertex = new UIVertex();
                {
                    uiVertex.color = _rawImage.color;

                    // The UV is taken before scaling, so it stays normalized.
                    uiVertex.uv0 = vertex;
                    vertex.x = area.xMin + (area.width * vertex.x);
                    vertex.y = area.yMin + (area.height * vertex.y);

                    uiVertex.position = vertex;

                    vh.AddVert(uiVertex);
                }
            }

            for (var i = 0; i < indices.Length; i += TriVerticesCount)
                vh.AddTriangle(i, i + 1, i + 2);
        }

        public Rect GetArea()
        {
            return _rawImage.rectTransform.rect;
        }
    }
}
