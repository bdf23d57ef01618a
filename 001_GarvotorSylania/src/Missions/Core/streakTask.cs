/*
 * MissionTask that adds QuestionsQuantity and sends visitors to VisitStreakTask instead of
 * VisitSimpleTask.
 */
using Functional.Maybe;

namespace Garvotor.Sylania.Missions.Core
{
    public class StreakTask : MissionTask
    {
        public StreakTask(TaskStatus status, int progress, int goal, int reward, TaskType type, int questionsQuantity,
            Maybe<OpponentTypeFilter> filter)
            : base(status, progress, goal, reward, type, filter)
        {
            QuestionsQuantity = questionsQuantity;
        }

        public int QuestionsQuantity { get; private set; }
        
        public override void Accept(TaskVisitor visitor)
        {
            visitor.VisitStreakTask(this);
        }
    }
}
