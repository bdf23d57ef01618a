// Stands in for UnityEngine.UI.CanvasUpdateRegistry: whether the canvas is in its layout pass now.
// The stand-in runs no layout pass (LayoutRebuilder only takes the marks), so it never is.
namespace UnityEngine.UI
{
    public static class CanvasUpdateRegistry
    {
        public static bool IsRebuildingLayout()
        {
            return false;
        }
    }
}
