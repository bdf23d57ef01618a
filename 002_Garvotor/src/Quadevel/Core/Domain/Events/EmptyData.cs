/*
 * Placeholder payload of Unknown type with date zero, whose id is just the name of that enum
 * member.
 */
namespace Quadevel.Core.Domain.Events
{
    public class EmptyData : EventData
    {
        public EmptyData()
        {
        }

        public EventType GetEventType()
        {
            return EventType.Unknown;
        }

        public long GetDate()
        {
            return 0;
        }

        public bool IsChatEvent()
        {
            return false;
        }

        public string GetId()
        {
            return GetEventType().ToString();
        }
    }
}
