/*
 * Base mission task holding status, progress, goal, reward, type and an optional opponent filter,
 * all set once in the constructor. Accept sends visitors to VisitSimpleTask, and subclasses
 * override it to reach their own visit method.
 */
using Garvotor.Sylania.Shared.Core.Domain;
using Functional.Maybe;

namespace Garvotor.Sylania.Missions.Core
{
    public class MissionTask : Task
    {
        public MissionTask(TaskStatus status, int progress, int goal, int reward, TaskType type,
            Maybe<OpponentTypeFilter> filter)
        {
            Status = status;
            Progress = progress;
            Goal = goal;
            Reward = reward;
            Type = type;
            Filter = filter;
        }

        public TaskStatus Status { get; private set; }
        public int Progress { get; private set; }
        public int Goal { get; private set; }
        public int Reward { get; private set; }
        public TaskType Type { get; private set; }
        public Maybe<OpponentTypeFilter> Filter { get; private set; }

        /// <summary>
        /// Virtual so that CategoryTask and StreakTask can dispatch to their own visit methods.
        /// </summary>
        public virtual void Accept(TaskVisitor visitor)
        {
            visitor.VisitSimpleTask(this);
        }
    }
}
