/*
 * Sends events and user info to Firebase Analytics. It handles no revenue, so AddEventProvider
 * registers only the event tagger and the user-update callback. Event names are stripped of spaces
 * and hyphens before logging, and each property becomes a typed Parameter through
 * BuildParameter.From.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garvotor.Analytics.Taggers.Design;
using Garvotor.Analytics.User;
using Firebase.Analytics;

namespace Garvotor.Analytics.Taggers
{
    public class FirebaseTagger : IAnalyticsTagger, ITagEvent, IUserUpdateEvent
    {
        public string Id
        {
            get { return "firebase"; }
        }
		
        public void SetUserAnalyticsPropertyKeys(IUserPropertyKeys userPropertyKeys)
        {
            // noop
        }

        public void AddEventProvider(IEventProvider eventProvider)
        {
            eventProvider.RegisterTagger(this);
            eventProvider.OnUserInfoUpdate(new UserUpdateEvent(UpdateUserInfo));
        }

        public void TagEvent(string eventKey, Data.Properties data)
        {
            FirebaseAnalytics.LogEvent(RemoveSpaces(eventKey), parametersFrom(data));
        }

        /// <summary>
        /// For example, "level up-2" becomes "levelup2"; all other characters pass through
        /// unchanged.
        /// </summary>
        private string RemoveSpaces(string str)
        {
            while ( str.IndexOf(" ") != -1 )
            {
                str = str.Replace(" ", string.Empty);
            }
            while ( str.IndexOf("-") != -1 )
            {
                str = str.Replace("-", string.Empty);
            }
            return str;
        }

        private static Firebase.Analytics.Parameter[] parametersFrom(Data.Properties parameters)
        {
            return parameters.Data.Select(BuildParameter.From).ToArray();
        }

        public void UpdateUserInfo(UserInfo userInfo)
        {
            FirebaseAnalytics.SetUserId(userInfo.Id);
            // User properties go through ToString instead of BuildParameter, so every value must
            // be non-null and is sent as text.
            foreach (KeyValuePair<string, object> property in userInfo.Properties.Data)
            {
                FirebaseAnalytics.SetUserProperty(property.Key, property.Value.ToString());
            }
        }
    }
}
