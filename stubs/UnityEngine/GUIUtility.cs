// Stands in for UnityEngine.GUIUtility's system copy buffer: there is no system clipboard here; the buffer is
// the player's own, kept while it runs.
namespace UnityEngine
{
    public partial class GUIUtility
    {
        public static string systemCopyBuffer { get; set; } = string.Empty;
    }
}
