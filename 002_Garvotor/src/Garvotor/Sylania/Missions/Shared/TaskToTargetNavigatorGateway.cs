/*
 * Navigates to the game mode named by a task's TaskTarget.
 */
using Garvotor.Sylania.Missions.Core;

namespace Garvotor.Sylania.Missions.Shared
{
    public interface TaskToTargetNavigatorGateway
    {
        void Navigate(TaskTarget target);
    }
}
