using SocialModule.Core.Domain.Events;
using ItemRequestEvent = ItemRequests.Core.Events.AnalyticsEvent;
using ItemRequestTrackable = ItemRequests.Core.Events.Trackable;

namespace SocialModule.Core.Infraestructure.ItemRequest
{
    /// <summary>
    /// An item request module analytics event as a social module one: it writes into the social
    /// module's trackable.
    /// </summary>
    public class ItemRequestSocialAnalyticsEvent : AnalyticsEvent
    {
        private readonly ItemRequestEvent itemRequestEvent;

        public ItemRequestSocialAnalyticsEvent(ItemRequestEvent itemRequestEvent)
        {
            this.itemRequestEvent = itemRequestEvent;
        }

        public void Parse(Trackable trackable)
        {
            itemRequestEvent.Parse(new TrackableAdapter(trackable));
        }

        private class TrackableAdapter : ItemRequestTrackable
        {
            private readonly Trackable trackable;

            public TrackableAdapter(Trackable trackable)
            {
                this.trackable = trackable;
            }

            public void SetEventName(string name)
            {
                trackable.SetEventName(name);
            }

            public void SetString(string s, string stringProperty)
            {
                trackable.SetString(s, stringProperty);
            }

            public void SetLong(string s, long numberProperty)
            {
                trackable.SetLong(s, numberProperty);
            }

            public void SetFloat(string s, float floatProperty)
            {
                trackable.SetFloat(s, floatProperty);
            }
        }
    }
}
