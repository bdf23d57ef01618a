/*
 * Describes a change seen by the chat list: one of five event kinds, named by a private string,
 * plus a NewValue flag. Instances come from the static factories, and consumers test the kind with
 * the Is methods.
 */
using UnityEngine;

namespace Quadevel.Presentation.Views.Recyclers.Chat
{
    public class RecycleChatEvent
    {
        private const string NewestItemVisibleEvent = "NewestItemVisibleEvent";
        private const string OldestItemVisibleEvent = "OldestItemVisibleEvent";
        private const string NearToTopEvent = "NearToTopEvent";
        private const string FarFromBottomEvent = "FarFromBottomEvent";
        private const string ElasticEvent = "ElasticEvent";

        /// <summary>
        /// Set by four of the factories; the elastic event leaves it at false.
        /// </summary>
        public bool NewValue;

        /// <summary>
        /// Only the factories set this field. An instance made with the implicit public constructor
        /// keeps null here, and every Is method then returns false.
        /// </summary>
        private string eventName;

        public static RecycleChatEvent ElasticEventChange()
        {
            return new RecycleChatEvent {eventName = ElasticEvent};
        }

        public static RecycleChatEvent NearToTopChange(bool newValue)
        {
            return new RecycleChatEvent { eventName = NearToTopEvent, NewValue = newValue };
        }

        public static RecycleChatEvent FarFromBottomChange(bool newValue)
        {
            return new RecycleChatEvent { eventName = FarFromBottomEvent, NewValue = newValue };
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
            // Plain string equality against the constant, so each Is method matches exactly one
            // factory.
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
