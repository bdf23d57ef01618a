/*
 * Describes a change reported by the chat recycler as a private event name plus a boolean value.
 * Instances come from the static factories, and consumers test the kind with the Is methods, which
 * compare the stored name by string equality.
 */
namespace Recyclers.Domain.Events
{
    public class RecycleChatEvent
    {
        /// <summary>
        /// Carries the new state for the four visibility and position events; ElasticEventChange
        /// leaves it at its default of false.
        /// </summary>
        public bool NewValue;
        
        private const string NewestItemVisibleEvent = "NewestItemVisibleEvent";
        private const string OldestItemVisibleEvent = "OldestItemVisibleEvent";
        private const string NearToTopEvent = "NearToTopEvent";
        private const string FarFromBottomEvent = "FarFromBottomEvent";
        private const string ElasticEvent = "ElasticEvent";
        
        /// <summary>
        /// Stays null for an instance built with the public default constructor, so every Is method
        /// returns false for such an instance.
        /// </summary>
        private string eventName;
        
        public static RecycleChatEvent ElasticEventChange()
        {
            return new RecycleChatEvent { eventName = ElasticEvent };
        }
        
        public static RecycleChatEvent NearToTopChange(bool newValue)
        {
            return new RecycleChatEvent { eventName = NearToTopEvent, NewValue = newValue};
        }
        
        public static RecycleChatEvent FarFromBottomChange(bool newValue)
        {
            return new RecycleChatEvent { eventName = FarFromBottomEvent, NewValue = newValue};
        }

        public static RecycleChatEvent NewestItemVisibleChange(bool newValue)
        {
            return new RecycleChatEvent { eventName = NewestItemVisibleEvent, NewValue = newValue };
        }
        
        public static RecycleChatEvent OldestItemVisibleChange(bool newValue)
        {
            return new RecycleChatEvent { eventName = OldestItemVisibleEvent, NewValue = newValue };
        }
                
        public bool IsNearToTopEvent()
        {
            return NearToTopEvent.Equals(eventName);
        }

        public bool IsFarFromBottomEvent()
        {
            return FarFromBottomEvent.Equals(eventName);
        }

        public bool IsNewestItemVisibleEvent()
        {
            return NewestItemVisibleEvent.Equals(eventName);
        }
        
        public bool IsOldestItemVisibleEvent()
        {
            return OldestItemVisibleEvent.Equals(eventName);
        }
        
        public bool IsElasticEvent()
        {
            return ElasticEvent.Equals(eventName);
        }
    }
}
