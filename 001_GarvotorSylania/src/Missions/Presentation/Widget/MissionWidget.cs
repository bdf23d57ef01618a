/*
 * Declares the mission widget. It shows a State, with an optional message and tooltip, and updates
 * the task counter and slider. It toggles the collect control and raises OnClick.
 */
using System;

namespace Garvotor.Sylania.Missions.Presentation.Widget
{
    public interface MissionWidget
    {
        event Action OnClick;

        void Show(State state);
        void Show(State state, string message, string tooltip);
        void Hide();
        void SetTaskLabel(int currentTask, int totalTasks);
        void SetTaskSlider(float value);
        void ToggleCollect(bool active);
    }
}
