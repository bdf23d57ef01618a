/*
 * Turns a social-module analytics event into a name and a parameter dictionary and forwards them
 * to the game's metrics. The private TrackedEvent is handed to the event's Parse, which fills it
 * through the setter callbacks. The collected name and values are then sent in one metrics call.
 */
using System.Collections.Generic;
using Garvotor.Sylania.Shared.Infrastructure;
using SocialModule.Core.Domain.Events;

namespace Garvotor.Sylania.Social.Core.Actions
{
    /// <summary>
    /// Sends each analytics event of the social module to the game's metrics, with its properties.
    /// </summary>
    public class TrackSocialModuleEvent
    {
        private readonly Metrics metrics;

        public TrackSocialModuleEvent(Metrics metrics)
        {
            this.metrics = metrics;
        }

        public void Execute(AnalyticsEvent analyticsEvent)
        {
            var trackedEvent = new TrackedEvent();
            // Parse fills trackedEvent through its setters. If Parse never calls SetEventName,
            // Name stays null when it is sent.
            analyticsEvent.Parse(trackedEvent);
            metrics.TrackSocialModuleEvent(trackedEvent.Name, trackedEvent.Parameters);
        }

        private class TrackedEvent : Trackable
        {
            /// <summary>
            /// Values of all three kinds go into one object-typed dictionary. A key set twice keeps
            /// only its last value.
            /// </summary>
            public readonly Dictionary<string, object> Parameters = new Dictionary<string, object>();

            public string Name { get; private set; }

            public void SetEventName(string name)
            {
                Name = name;
            }

            public void SetString(string s, string stringProperty)
            {
                Parameters[s] = stringProperty;
            }

            public void SetLong(string s, long numberProperty)
            {
                Parameters[s] = numberProperty;
            }

            public void SetFloat(string s, float floatProperty)
            {
                Parameters[s] = floatProperty;
            }
        }
    }
}
