/*
 * Event metadata: type, date as a long, a chat check and an id.
 */
namespace Quadevel.Core.Domain.Events
{
    public interface EventData
    {
        EventType GetEventType();

        long GetDate();

        bool IsChatEvent();

        string GetId();
    }
}
