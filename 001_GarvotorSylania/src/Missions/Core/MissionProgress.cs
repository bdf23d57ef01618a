/*
 * Read-only snapshot of a mission: its id, status, seconds left and ordered tasks, with status
 * checks and totals derived from the tasks. The task list is kept by reference, so changes made to
 * it by the caller show up here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Functional.Maybe;

namespace Garvotor.Sylania.Missions.Core
{
    public class MissionProgress
    {
        public MissionProgress(long id, MissionStatus status, long secondsToFinish, List<MissionTask> tasks)
        {
            Id = id;
            Status = status;
            SecondsToFinish = secondsToFinish;
            Tasks = tasks;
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

        /// <summary>
        /// Sums every task's reward regardless of status; for example, rewards 10, 20 and 30 give
        /// 60, and an empty list gives 0.
        /// </summary>
        public long TotalReward()
        {
            return Tasks.Select(task => task.Reward).Sum();
        }

        public int CompletedTasks()
        {
            // Both Finished and Collectable tasks count as completed.
            return Tasks.Count(task => task.Status == TaskStatus.Finished || task.Status == TaskStatus.Collectable);
        }

        public bool CompletedAllTasks()
        {
            // An empty task list gives 0 == 0, so it counts as all completed.
            return CompletedTasks() == Tasks.Count;
        }

        /// <summary>
        /// Returns the first task that is InProgress or Collectable. For statuses Finished,
        /// Collectable, InProgress the result is 1; if no task matches, the result is Nothing.
        /// </summary>
        public Maybe<int> CurrentTaskIndex()
        {
            for (var i = 0; i < Tasks.Count; i++)
            {
                if (Tasks[i].Status == TaskStatus.InProgress || Tasks[i].Status == TaskStatus.Collectable)
                {
                    return i.ToMaybe();
                }
            }

            return Maybe<int>.Nothing;
        }
    }
}
