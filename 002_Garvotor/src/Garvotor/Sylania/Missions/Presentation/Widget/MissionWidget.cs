/*
 * Mission entry widget: raises click, disable and update events to its owner, and accepts a
 * display State, a current/total task label, a slider value and a collect toggle.
 */
using System;
using Garvotor.Sylania.Missions.Presentation.Widget;

namespace Garvotor.Sylania.Missions.Presentation.Widget
{
    public interface MissionWidget
    {
        event Action OnClick;
        event Action OnViewDisabled;
        event Action OnViewUpdate;
        
        void Show(State state);
        void SetTaskLabel(int currentTask, int totalTasks);
        void SetTaskSlider(float value);
        void ToggleCollect(bool active);
        void SetActive(bool active);
    }
}
