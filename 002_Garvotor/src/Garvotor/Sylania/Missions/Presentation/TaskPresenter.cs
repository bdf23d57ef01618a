/*
 * Presents one mission task with its position among all tasks and a timed-up flag, and drives
 * reward animation, claiming and refresh.
 */
using Garvotor.Sylania.Missions.Core;
using UniRx;

namespace Garvotor.Sylania.Missions.Presentation
{
    public interface TaskPresenter
    {
        void Present(MissionTask task, int taskOrdinal, int totalTasks, bool timedUp);
        void AnimateReward();
        void ClaimReward();
        void Refresh(MissionTask task);
    }
}
