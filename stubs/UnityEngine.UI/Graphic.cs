// Stands in for UnityEngine.UI.Graphic, MaskableGraphic, VertexHelper and UIVertex: the state the code sets on a
// drawable UI element (colour, material, raycast target). Nothing is drawn here, so no mesh is built by the engine.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        private static Material defaultMaterial;

        [SerializeField]
        private Color m_Color = Color.white;
        [SerializeField]
        private Material m_Material;
        [SerializeField]
        private bool m_RaycastTarget = true;

        public virtual Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        public static Material defaultGraphicMaterial
        {
            get { return defaultMaterial ?? (defaultMaterial = new Material(Shader.Find("UI/Default"))); }
        }

        /// <summary>The material set, else the shared default one.</summary>
        public virtual Material material
        {
            get { return m_Material != null ? m_Material : defaultGraphicMaterial; }
            set { m_Material = value; }
        }

        public virtual Material materialForRendering
        {
            get { return material; }
        }

        public virtual bool raycastTarget
        {
            get { return m_RaycastTarget; }
            set { m_RaycastTarget = value; }
        }

        public RectTransform rectTransform
        {
            get { return (RectTransform)transform; }
        }

        public Canvas canvas
        {
            get { return GetComponentInParent<Canvas>(); }
        }

        /// <summary>
        /// The dirty calls here do nothing, unlike Unity, where they register the graphic for a
        /// layout or graphic rebuild of its canvas.
        /// </summary>
        public virtual void SetAllDirty()
        {
        }

        public virtual void SetVerticesDirty()
        {
        }

        public virtual void SetMaterialDirty()
        {
        }

        public virtual void SetLayoutDirty()
        {
        }

        public virtual void SetNativeSize()
        {
        }

        /// <summary>No tween runs here: the colour's alpha is set at once, as at the end of the fade.</summary>
        public virtual void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            var faded = color;
            faded.a = alpha;
            color = faded;
        }

        public virtual void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha)
        {
            // Here, as in CrossFadeAlpha, the graphic's own color is set at once; Unity instead
            // tweens the canvas renderer's colour and leaves color as it was.
            color = useAlpha ? targetColor : new Color(targetColor.r, targetColor.g, targetColor.b, color.a);
        }

        protected virtual void OnPopulateMesh(VertexHelper vh)
        {
            // Here it only clears; Unity's default fills in a quad of four vertices over the rect,
            // in the graphic's colour.
            vh.Clear();
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
        public bool maskable { get; set; } = true;
    }

    public struct UIVertex
    {
        public Vector3 position;
        public Vector3 normal;
        public Color32 color;
        public Vector2 uv0;
        public Vector2 uv1;
        public Vector4 tangent;
    }

    /// <summary>The vertices and triangles of a UI mesh as a mesh effect edits them.</summary>
    public class VertexHelper
    {
        private readonly List<UIVertex> vertices = new List<UIVertex>();
        private readonly List<int> indices = new List<int>();

        public int currentVertCount
        {
            get { return vertices.Count; }
        }

        public int currentIndexCount
        {
            get { return indices.Count; }
        }

        public void Clear()
        {
            vertices.Clear();
            indices.Clear();
        }

        public void AddVert(UIVertex vertex)
        {
            vertices.Add(vertex);
        }

        public void AddTriangle(int index0, int index1, int index2)
        {
            indices.Add(index0);
            indices.Add(index1);
            indices.Add(index2);
        }

        public void PopulateUIVertex(ref UIVertex vertex, int index)
        {
            vertex = vertices[index];
        }

        public void SetUIVertex(UIVertex vertex, int index)
        {
            vertices[index] = vertex;
        }
    }
}
