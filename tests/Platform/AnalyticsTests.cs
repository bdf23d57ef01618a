/*
 * Checks that an EventTagger passes each event only to the taggers whose paired rule lets it
 * through, and that user id and property changes reach a tagger as a UserInfo. The RecordingTagger
 * double keeps what the tagger hands it, so the asserts can read it back. It registers itself with
 * the event provider for both events and user updates.
 */
using System.Collections.Generic;
using Garvotor.Analytics;
using Garvotor.Analytics.Data;
using Garvotor.Analytics.TagRules;
using Garvotor.Analytics.Taggers;
using Garvotor.Analytics.Taggers.Design;
using Garvotor.Analytics.User;
using Xunit;

namespace Tests.Platform
{
    public class AnalyticsTests
    {
        [Fact]
        public void EachTaggerGetsTheEventsItsRulesLetThrough()
        {
            var amplitude = new RecordingTagger("amplitude");
            var appsFlyer = new RecordingTagger("appsflyer");
            var tagger = EventTagger.With(amplitude, appsFlyer);
            var rules = new DefaultRuleSet();
            // As the asserts expect, amplitude gets every event except "gen_error".
            rules.AddRule(new RejectOnly("gen_error"), amplitude);
            // As the asserts expect, appsFlyer gets "level_up" and nothing else.
            rules.AddRule(new AcceptOnly("level_up"), appsFlyer);
            tagger.Rules = rules;

            tagger.TagEvent("gen_error");
            tagger.TagEvent("level_up", new Properties { { "level", 3 } });
            // No rule names this event, so amplitude takes it and appsFlyer does not.
            tagger.TagEvent("gpy_create_game");

            Assert.Equal(new[] { "level_up", "gpy_create_game" }, amplitude.Events);
            Assert.Equal(new[] { "level_up" }, appsFlyer.Events);
            // The properties given with "level_up" are the last ones appsFlyer saw, so they
            // reached it with its only event.
            Assert.Equal(3, appsFlyer.LastProperties["level"]);
        }

        [Fact]
        public void UserUpdatesCarryTheIdAndTheSetPropertiesOnly()
        {
            var braze = new RecordingTagger("braze");
            var tagger = EventTagger.With(braze);

            tagger.SetUserId("42");
            tagger.SetUserProperties(new Properties { { "username", "ana" } });
            // A null value is expected to leave email out of the user's properties rather than
            // store it.
            tagger.SetUserProperty("email", null);

            Assert.Equal("42", braze.User.Id);
            Assert.Equal("ana", braze.User.Properties["username"]);
            // Keys is only set through SetUserAnalyticsPropertyKeys, so this line also needs the
            // tagger to have been handed its property keys.
            Assert.False(braze.User.ContainsProperty(braze.Keys.EMAIL));
        }

        /// <summary>
        /// Keeps every event key in arrival order, the properties of the last event, and the last
        /// UserInfo pushed to it.
        /// </summary>
        private class RecordingTagger : IAnalyticsTagger, ITagEvent, IUserUpdateEvent
        {
            public RecordingTagger(string id)
            {
                Id = id;
            }

            public string Id { get; private set; }
            public List<string> Events { get; } = new List<string>();
            public Properties LastProperties { get; private set; }
            public UserInfo User { get; private set; }
            public IUserPropertyKeys Keys { get; private set; }

            public void SetUserAnalyticsPropertyKeys(IUserPropertyKeys userPropertyKeys)
            {
                Keys = userPropertyKeys;
            }

            public void AddEventProvider(IEventProvider eventProvider)
            {
                // Registering with the provider is how this double gets TagEvent calls; the user
                // callback keeps only the latest UserInfo.
                eventProvider.RegisterTagger(this);
                eventProvider.OnUserInfoUpdate(UpdateUserInfo);
            }

            public void TagEvent(string eventKey, Properties properties)
            {
                Events.Add(eventKey);
                LastProperties = properties;
            }

            public void UpdateUserInfo(UserInfo userInfo)
            {
                User = userInfo;
            }
        }
    }
}
