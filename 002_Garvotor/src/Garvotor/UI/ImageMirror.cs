using UnityEngine.UI;

namespace Garvotor.UI
{
    /// <summary>
    /// An image drawn twice, the second half mirroring the first, so one half-sprite makes a
    /// symmetric frame.
    /// </summary>
    public class ImageMirror : Image
    {
    }
}
