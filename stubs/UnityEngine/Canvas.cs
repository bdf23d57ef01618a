// Stands in for UnityEngine.Canvas and CanvasGroup: the state the UI code sets; nothing is drawn.
namespace UnityEngine
{
    public sealed partial class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; }

        public float scaleFactor { get; set; } = 1f;

        public float referencePixelsPerUnit { get; set; } = 100f;

        public int sortingOrder { get; set; }

        public bool overrideSorting { get; set; }

        public bool pixelPerfect { get; set; }

        public string sortingLayerName { get; set; } = "Default";

        public Camera worldCamera { get; set; }

        public bool isRootCanvas
        {
            get { return transform.parent == null || transform.parent.GetComponentInParent<Canvas>() == null; }
        }

        public Canvas rootCanvas
        {
            get
            {
                var canvases = GetComponentsInParent<Canvas>(true);
                return canvases.Length == 0 ? this : canvases[canvases.Length - 1];
            }
        }

        /// <summary>
        /// Does nothing here; Unity's call makes every canvas update its layout and graphics at
        /// once.
        /// </summary>
        public static void ForceUpdateCanvases()
        {
        }
    }

    public sealed partial class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;

        public bool interactable { get; set; } = true;

        public bool blocksRaycasts { get; set; } = true;

        public bool ignoreParentGroups { get; set; }
    }

    public enum RenderMode
    {
        ScreenSpaceOverlay = 0,
        ScreenSpaceCamera = 1,
        WorldSpace = 2
    }

    public partial class Camera : Behaviour
    {
        public static Camera main { get; internal set; }

        public float orthographicSize { get; set; } = 5f;

        public float aspect { get; set; } = 1f;

        public Color backgroundColor { get; set; }
    }
}

namespace UnityEngine
{
    /// <summary>Stands in for UnityEngine.SortingLayer: the project's sorting layers (only Default here).</summary>
    public partial struct SortingLayer
    {
        private SortingLayer(int id, string name, int value)
        {
            this.id = id;
            this.name = name;
            this.value = value;
        }

        public static SortingLayer[] layers
        {
            get { return new[] { new SortingLayer(0, "Default", 0) }; }
        }

        public int id { get; private set; }

        public string name { get; private set; }

        public int value { get; private set; }

        /// <summary>
        /// Gives 0 for any name here; Unity gives the value of the named sorting layer.
        /// </summary>
        public static int GetLayerValueFromName(string name)
        {
            return 0;
        }
    }
}
