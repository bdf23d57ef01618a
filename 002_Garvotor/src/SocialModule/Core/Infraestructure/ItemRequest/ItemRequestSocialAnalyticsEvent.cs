using SocialModule.Core.Domain.Events;
using ItemRequestEvent = ItemRequests.Core.Events.AnalyticsEvent;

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
            itemRequestEvent.Parse(new ModuleTrackable(trackable));
        }
    }
}
