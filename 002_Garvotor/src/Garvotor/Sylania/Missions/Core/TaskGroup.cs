/*
 * Defines the task kinds a mission holds: a plain task plus category and streak variants, each
 * carrying status, progress, goal, reward, type and targets. Accept dispatches to the visitor
 * method that matches the runtime class, so task-handling code can tell the variants apart without
 * type checks. SpecialParameter gives each variant one extra string: empty for a plain task, and
 * the category or question count for the others. Start returns a new InProgress copy of the same
 * variant instead of changing the task.
 */
using System;
using System.Collections.Generic;
using Garvotor.Sylania.Shared.Core.Domain;

namespace Garvotor.Sylania.Missions.Core
{
    public class MissionTask : Task
    {
        public MissionTask(TaskStatus status, int progress, int goal, int reward, TaskType type,
            List<TaskTarget> targets)
        {
            Status = status;
            Progress = progress;
            Goal = goal;
            Reward = reward;
            Type = type;
            Targets = targets;
            // Set to empty here and then overwritten by the subclass constructors, which run their
            // bodies after this base constructor.
            SpecialParameter = string.Empty;
        }

        public TaskStatus Status { get; private set; }
        public int Progress { get; private set; }
        public int Goal { get; private set; }
        public int Reward { get; private set; }
        public TaskType Type { get; private set; }
        public List<TaskTarget> Targets { get; private set; }
        public string SpecialParameter { get; protected set; }

        public virtual void Accept(TaskVisitor visitor)
        {
            visitor.VisitSimpleTask(this);
        }

        public MissionTask Start()
        {
            if (Status != TaskStatus.AvailableToStart)
            {
                throw new InvalidOperationException();
            }

            // The casts keep the runtime variant and its extra field, and a task that is neither
            // falls through to a plain MissionTask. Progress, goal, reward, type and the same
            // Targets list reference carry over unchanged.
            var categoryTask = this as CategoryTask;
            if (categoryTask != null)
            {
                return new CategoryTask(TaskStatus.InProgress, Progress, Goal, Reward, Type, categoryTask.Category,
                    Targets);
            }

            var streakTask = this as StreakTask;
            if (streakTask != null)
            {
                return new StreakTask(TaskStatus.InProgress, Progress, Goal, Reward, Type,
                    streakTask.QuestionsQuantity, Targets);
            }

            return new MissionTask(TaskStatus.InProgress, Progress, Goal, Reward, Type, Targets);
        }
    }

    public class CategoryTask : MissionTask
    {
        public CategoryTask(TaskStatus status, int progress, int goal, int reward, TaskType type, Category category,
            List<TaskTarget> targets) : base(status, progress, goal, reward, type, targets)
        {
            Category = category;
            SpecialParameter = category.ToString();
        }

        public Category Category { get; private set; }

        public override void Accept(TaskVisitor visitor)
        {
            visitor.VisitCategoryTask(this);
        }
    }

    public class StreakTask : MissionTask
    {
        public StreakTask(TaskStatus status, int progress, int goal, int reward, TaskType type,
            int questionsQuantity, List<TaskTarget> targets) : base(status, progress, goal, reward, type, targets)
        {
            QuestionsQuantity = questionsQuantity;
            // For example, a QuestionsQuantity of 5 gives the SpecialParameter "5".
            SpecialParameter = questionsQuantity.ToString();
        }

        public int QuestionsQuantity { get; private set; }

        public override void Accept(TaskVisitor visitor)
        {
            visitor.VisitStreakTask(this);
        }
    }
}
