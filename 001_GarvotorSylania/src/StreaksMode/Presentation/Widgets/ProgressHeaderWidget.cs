/*
 * Shows progress as a current value against a goal and raises show and hide events.
 */
using System;

namespace Garvotor.Sylania.StreaksMode.Presentation.Widgets
{
    public interface ProgressHeaderWidget
    {
        event Action OnShow;
        event Action OnHide;
        void SetProgressValue(int current, int goal);
    }
}
