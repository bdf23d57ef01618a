using UnityEngine;

namespace Almenix.Utils
{
    /// <summary>
    /// The device clipboard, through the engine's copy buffer.
    /// </summary>
    public class NativeClipboard : Clipboard
    {
        public void Copy(string text)
        {
            GUIUtility.systemCopyBuffer = text;
        }

        public string Paste()
        {
            return GUIUtility.systemCopyBuffer;
        }
    }
}
