using System.Globalization;

namespace Quadevel.Core.Domain.Events
{
    /// <summary>
    /// Chat event for changed conversation attributes, name or picture; the type is supplied by the
    /// caller.
    /// </summary>
    public class UpdateConversationAttributeEventMessageData : EventMessageData
    {
        private readonly EventMessageType eventMessageType;
        public UpdateConversationAttributeEventMessageData(string date, string name, string picture, EventMessageType eventMessageType)
        {
            this.eventMessageType = eventMessageType;
            Date = date;
            Name = name;
            Picture = picture;
        }

        public string Date { get; private set; }
        public string Name { get; private set; }
        public string Picture { get; private set; }

        public EventMessageType GetEventType()
        {
            return eventMessageType;
        }

        public long GetDate()
        {
            return long.Parse(Date);
        }

        public bool IsChatEvent()
        {
            return true;
        }

        public string GetId()
        {
            // Null name or picture is concatenated as an empty string, so the id still builds.
            return GetEventType() + Date + Name + Picture;
        }

        public override string ToString()
        {
            return GetEventType()
                + " "
                + string.Format("Date: {0}, Name: {1}, Picture: {2}",
                                GetDate().ToDateTime().ToString("g", CultureInfo.InvariantCulture), Name, Picture);
        }
    }
}
