/*
 * Sends analytics to Braze through AppboyBinding: custom events, purchases and user profile
 * updates. AddEventProvider registers this tagger for ordinary and revenue events and hooks
 * UpdateUserInfo to user-info updates. SetUserAnalyticsPropertyKeys must run before any user
 * update, because UpdateUserInfo reads the email key from it.
 */
using System;
using System.Collections.Generic;
using Appboy;
using Garvotor.Analytics.Data;
using Garvotor.Analytics.Taggers.Design;
using Garvotor.Analytics.User;

namespace Garvotor.Analytics.Taggers
{
    public class BrazeTagger : IAnalyticsTagger, ITagEvent, IRevenueEvent, IUserUpdateEvent
    {
        /// <summary>
        /// Maps a value's runtime type to the matching SetCustomUserAttribute overload. A long is
        /// narrowed to int and a double to float before it is sent.
        /// </summary>
        private Dictionary<Type, Action<KeyValuePair<string, object>>> _customUserAttributeFunctions;

        private IUserPropertyKeys userPropertyKeys;

        public BrazeTagger()
        {
            _customUserAttributeFunctions = new Dictionary<Type, Action<KeyValuePair<string, object>>>
            {
                {typeof(bool), property => AppboyBinding.SetCustomUserAttribute(property.Key, (bool) property.Value)},
                {typeof(int), property => AppboyBinding.SetCustomUserAttribute(property.Key, (int) property.Value)},
                {typeof(long), property => AppboyBinding.SetCustomUserAttribute(property.Key, (int) (long) property.Value)},
                {typeof(float), property => AppboyBinding.SetCustomUserAttribute(property.Key, (float) property.Value)},
                {
                    typeof(double),
                    property => AppboyBinding.SetCustomUserAttribute(property.Key, (float) (double) property.Value)
                },
                {
                    typeof(string), property => AppboyBinding.SetCustomUserAttribute(property.Key, (string) property.Value)
                }
            };
        }

        public string Id => "braze";

        public void SetUserAnalyticsPropertyKeys(IUserPropertyKeys userAnalyticsPropertyKeys)
        {
            userPropertyKeys = userAnalyticsPropertyKeys;
        }

        public void AddEventProvider(IEventProvider eventProvider)
        {
            eventProvider.RegisterRevenueTagger(this);
            eventProvider.RegisterTagger(this);
            eventProvider.OnUserInfoUpdate(new UserUpdateEvent(UpdateUserInfo));
        }
        
        public void TagEvent(string eventKey, Properties properties)
        {
            AppboyBinding.LogCustomEvent(eventKey, properties.Data);
        }
        
        public void RevenueTagEvent(RevenueProperties revenueProperties)
        {
            var extraProperties = new Dictionary<string, object>();
            // Every purchase is logged in USD, with the price cast to decimal and an empty
            // extra-properties dictionary.
            AppboyBinding.LogPurchase(revenueProperties.ProductId, "USD", (decimal) revenueProperties.Price, revenueProperties.Quantity, extraProperties);
        }

        public void UpdateUserInfo(UserInfo userInfo)
        {
            // The user is switched first, so the email and attributes below attach to userInfo.Id.
            AppboyBinding.ChangeUser(userInfo.Id);
            
            var dictionary = userInfo.Properties.Data;

            if (dictionary.ContainsKey(userPropertyKeys.EMAIL))
            {
                AppboyBinding.SetUserEmail(dictionary[userPropertyKeys.EMAIL].ToString());
                // The email is sent through SetUserEmail and then removed from the dictionary, so
                // the loop below does not send it again as a custom attribute.
                dictionary.Remove(userPropertyKeys.EMAIL);
            }

            foreach (var property in dictionary)
            {
                // The lookup uses the exact runtime type, so any value whose type is not one of
                // the six mapped types is skipped.
                if (_customUserAttributeFunctions.ContainsKey(property.Value.GetType()))
                {
                    _customUserAttributeFunctions[property.Value.GetType()](property);
                }
            }
        }
    }
}
