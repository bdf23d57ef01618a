// Stands in for UnityEngine.UI.CanvasUpdateRegistry: whether the canvas is in its layout pass. Nothing is laid out here, so it never is.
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
