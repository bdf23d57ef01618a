namespace Quadevel.Core.Domain.Events
{
    /// <summary>
    /// Placeholder data with type Unknown and date 0; every instance shares the id "Unknown".
    /// </summary>
    public class EmptyMessageData : EventMessageData
    {
        public EventMessageType GetEventType()
        {
            return EventMessageType.Unknown;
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
