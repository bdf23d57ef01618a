/*
 * Visitor over the three task kinds, so callers can handle each kind without casting.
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
