using System.Collections.Generic;
using Garvotor.Analytics.Data;
using Garvotor.Analytics.TagRules;
using Garvotor.Analytics.Taggers.Design;
using Garvotor.Analytics.User;

namespace Garvotor.Analytics.Taggers
{
    /// <summary>
    /// Fans events out to the analytics taggers that register with it, each event only to the taggers whose
    /// rules let it through; user id and properties changes go to every user info handler.
    /// </summary>
    public class EventTagger : IEventProvider
    {
        private readonly List<ITagEvent> taggers = new List<ITagEvent>();
        private readonly List<IRevenueEvent> revenueTaggers = new List<IRevenueEvent>();
        private readonly List<UserUpdateEvent> userInfoHandlers = new List<UserUpdateEvent>();
        private readonly Properties userProperties = new Properties();
        private string userId;

        private EventTagger()
        {
            Rules = new DefaultRuleSet();
        }

        public IRuleSet Rules { get; set; }

        public static EventTagger With(params IAnalyticsTagger[] analyticsTaggers)
        {
            var eventTagger = new EventTagger();
            var keys = new DefaultUserPropertyKeys();
            foreach (var analyticsTagger in analyticsTaggers)
            {
                analyticsTagger.SetUserAnalyticsPropertyKeys(keys);
                analyticsTagger.AddEventProvider(eventTagger);
            }
            return eventTagger;
        }

        public void RegisterRevenueTagger(IRevenueEvent tagger)
        {
            revenueTaggers.Add(tagger);
        }

        public void RegisterTagger(ITagEvent tagger)
        {
            taggers.Add(tagger);
        }

        public void OnUserInfoUpdate(UserUpdateEvent userInfoUpdateHandler)
        {
            userInfoHandlers.Add(userInfoUpdateHandler);
        }

        public void TagEvent(string eventKey, Properties properties = null)
        {
            foreach (var tagger in taggers)
            {
                if (Rules.RulesFor(tagger).ShouldTag(eventKey))
                {
                    tagger.TagEvent(eventKey, properties ?? new Properties());
                }
            }
        }

        public void TagRevenueEvent(RevenueProperties revenueProperties)
        {
            foreach (var tagger in revenueTaggers)
            {
                tagger.RevenueTagEvent(revenueProperties);
            }
        }

        public void SetUserId(string id)
        {
            userId = id;
            UpdateUserInfo();
        }

        /// <summary>
        /// A null value unsets the property, so the taggers only ever see values.
        /// </summary>
        public void SetUserProperty(string key, object value)
        {
            if (value == null)
            {
                userProperties.Data.Remove(key);
            }
            else
            {
                userProperties.Data[key] = value;
            }
            UpdateUserInfo();
        }

        public void SetUserProperties(Properties properties)
        {
            foreach (var property in properties)
            {
                userProperties.Data[property.Key] = property.Value;
            }
            UpdateUserInfo();
        }

        /// <summary>
        /// Each handler gets its own copy, so one tagger taking a property out leaves it for the next.
        /// </summary>
        private void UpdateUserInfo()
        {
            foreach (var handler in userInfoHandlers)
            {
                handler(new UserInfo(userId, new Properties().Merge(userProperties)));
            }
        }
    }
}
