/*
 * Mission task that dispatches itself to a TaskVisitor, so callers can handle each concrete task
 * kind.
 */
namespace Garvotor.Sylania.Missions.Core
{
    public interface Task
    {
        void Accept(TaskVisitor visitor);
    }
}
