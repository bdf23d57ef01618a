/*
 * Forwards analytics calls from the clan and item request modules to the social module's
 * trackable. Each setter passes its key and value on unchanged, and the clan and item request
 * event adapters wrap their given trackable in a new one before each Parse.
 */
using SocialModule.Core.Domain.Events;
using ClanTrackable = Almenix.Core.Domain.Clans.Events.Trackable;
using ItemRequestTrackable = ItemRequests.Core.Events.Trackable;

namespace SocialModule.Core.Infraestructure
{
    /// <summary>
    /// The social module's trackable as the clan and item request modules' own: their analytics
    /// events write into it.
    /// </summary>
    public class ModuleTrackable : ClanTrackable, ItemRequestTrackable
    {
        /// <summary>
        /// The only state; it is never replaced, so every write reaches the trackable given at
        /// construction.
        /// </summary>
        private readonly Trackable trackable;

        public ModuleTrackable(Trackable trackable)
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
