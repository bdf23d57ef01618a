using Quadevel.Core.Utils;
using UnityEngine;

namespace Quadevel.Presentation.Helpers
{
    /// <summary>
    /// Lifts the bottom of the chat's container above the keyboard, and puts it back.
    /// </summary>
    public class ContentSizeHelper
    {
        public void SetHeight(int bottom)
        {
            RectTransform container = QuadeVelCanvas.GetContainer();
            container.offsetMin = new Vector2(container.offsetMin.x, bottom);
        }

        public void SetFullScreen()
        {
            SetHeight((int) QuadeVelCanvas.GetOriginalOffsetY());
        }
    }
}
