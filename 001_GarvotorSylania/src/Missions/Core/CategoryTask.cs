/*
 * MissionTask that also carries a Category and sends visitors to VisitCategoryTask instead of
 * VisitSimpleTask.
 */
using Garvotor.Sylania.Shared.Core.Domain;
using Functional.Maybe;

namespace Garvotor.Sylania.Missions.Core
{
    public class CategoryTask : MissionTask
    {
        public CategoryTask(TaskStatus status, int progress, int goal, int reward, TaskType type, Category category,
            Maybe<OpponentTypeFilter> filter)
            : base(status, progress, goal, reward, type, filter)
        {
            Category = category;
        }

        public Category Category { get; private set; }

        public override void Accept(TaskVisitor visitor)
        {
            visitor.VisitCategoryTask(this);
        }
    }
}
