using SocialModule.Core.Domain.Events;
using ClanEvent = Almenix.Core.Domain.Clans.Events.AnalyticsEvent;

namespace SocialModule.Core.Infraestructure.Clan
{
    /// <summary>
    /// A clan module analytics event as a social module one: it writes into the social module's
    /// trackable.
    /// </summary>
    public class ClanAnalyticsEvent : AnalyticsEvent
    {
        private readonly ClanEvent clanEvent;

        public ClanAnalyticsEvent(ClanEvent clanEvent)
        {
            this.clanEvent = clanEvent;
        }

        public void Parse(Trackable trackable)
        {
            clanEvent.Parse(new ModuleTrackable(trackable));
        }
    }
}
