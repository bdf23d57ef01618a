/*
 * Models one mission's state: a status, a time budget in seconds and an ordered list of tasks, all
 * exposed through read-only properties. From these it derives the reward total, the completion
 * count and the position of the current task. Start leaves this object unchanged and returns a new
 * MissionProgress with the status set to InProgress and the first task started, so callers must
 * replace their stored instance with the returned one.
 */
using System.Collections.Generic;
using System.Linq;
using Functional.Maybe;

namespace Garvotor.Sylania.Missions.Core
{
    public class MissionProgress
    {
        public MissionProgress(long id, MissionStatus status, long secondsToFinish, List<MissionTask> tasks)
        {
            this.Id = id;
            this.Status = status;
            this.SecondsToFinish = secondsToFinish;
            this.Tasks = tasks;
        }

        public long Id { get; private set; }
        public long SecondsToFinish { get; private set; }
        public List<MissionTask> Tasks { get; private set; }
        public MissionStatus Status { get; private set; }

        public bool IsAvailableToStart()
        {
            return Status == MissionStatus.AvailableToStart;
        }

        public bool IsInProgress()
        {
            return Status == MissionStatus.InProgress;
        }

        public bool IsTaskCompleted()
        {
            return Status == MissionStatus.TaskCompleted;
        }

        public bool IsTimedUp()
        {
            return Status == MissionStatus.TimedUp;
        }

        public long TotalReward()
        {
            // Rewards are summed as int and only then widened to long. Enumerable.Sum is checked,
            // so a total past int.MaxValue throws OverflowException.
            return Tasks.Select(task => task.Reward).Sum();
        }

        public int CompletedTasks()
        {
            // Collectable counts as completed as well as Finished, so a task whose reward still
            // awaits collection already counts.
            return Tasks.Count(task => task.Status == TaskStatus.Finished || task.Status == TaskStatus.Collectable);
        }

        public bool CompletedAllTasks()
        {
            // An empty task list gives 0 == 0, so it counts as having completed all tasks.
            return CompletedTasks() == Tasks.Count;
        }

        public Maybe<int> CurrentTaskIndex()
        {
            for (var i = 0; i < Tasks.Count; i++)
            {
                // The first match wins: statuses [Finished, Collectable, AvailableToStart] give
                // index 1, and a list with neither status gives Nothing.
                if (Tasks[i].Status == TaskStatus.InProgress || Tasks[i].Status == TaskStatus.Collectable)
                {
                    return i.ToMaybe();
                }
            }

            return Maybe<int>.Nothing;
        }

        public MissionProgress Start()
        {
            if (!IsAvailableToStart())
            {
                throw new System.InvalidOperationException();
            }

            return new MissionProgress(Id, MissionStatus.InProgress, SecondsToFinish, StartFirstTask());
        }

        private List<MissionTask> StartFirstTask()
        {
            // An empty task list makes Tasks[0] throw ArgumentOutOfRangeException, and
            // MissionTask.Start throws InvalidOperationException unless that first task is
            // AvailableToStart.
            var result = new List<MissionTask> {Tasks[0].Start()};
            // GetRange copies only the list, so the remaining tasks are the same objects as in
            // this instance, while this instance's own list is left unchanged.
            result.AddRange(Tasks.GetRange(1, Tasks.Count - 1));
            return result;
        }
    }
}
