/*
 * Visitor with one callback for each of the three task classes, invoked through Task.Accept.
 */
namespace Garvotor.Sylania.Missions.Core
{
    public interface TaskVisitor
    {
        void VisitSimpleTask(MissionTask task);

        void VisitCategoryTask(CategoryTask categoryTask);

        void VisitStreakTask(StreakTask streakTask);
    }
}
