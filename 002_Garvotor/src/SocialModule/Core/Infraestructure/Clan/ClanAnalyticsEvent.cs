using SocialModule.Core.Domain.Events;
using ClanEvent = Almenix.Core.Domain.Clans.Events.AnalyticsEvent;
using ClanTrackable = Almenix.Core.Domain.Clans.Events.Trackable;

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
            clanEvent.Parse(new TrackableAdapter(trackable));
        }

        private class TrackableAdapter : ClanTrackable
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
