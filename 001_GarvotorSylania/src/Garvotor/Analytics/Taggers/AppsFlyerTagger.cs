/*
 * Reports events, purchases and the customer id to AppsFlyer. Instances come only from the three
 * static factories, which decide which of the app identifier and Android package name are filled.
 * The private constructor first sets the dev key and debug mode, then initialises the SDK with the
 * dev key and package name, naming "AppsFlyerTrackerCallbacks" as the callback target. Every event
 * value is turned into a string before it is sent, and a purchase becomes an "af_purchase" event.
 */
using System.Collections.Generic;
using Garvotor.Analytics.Taggers.Design;
using Garvotor.Analytics.User;

namespace Garvotor.Analytics.Taggers
{
    public class AppsFlyerTagger : IAnalyticsTagger, ITagEvent, IRevenueEvent, IUserUpdateEvent
    {
        private IUserPropertyKeys userPropertyKeys;

        /// <summary>
        /// Optional arguments default to empty strings, so a factory that leaves one out passes "".
        /// </summary>
        private AppsFlyerTagger(string appsFlyerDevKey, string appIdentifier = "", string androidPackageName = "")
        {
            BeforeInitialize(appsFlyerDevKey);
            InitializeAppsFlyer(appsFlyerDevKey, appIdentifier, androidPackageName);
        }

        public string Id
        {
            get { return "appsflyer"; }
        }
        
        /// <summary>
        /// The Android package name is left at its default, so setAppID receives an empty string.
        /// </summary>
        public static AppsFlyerTagger ForIosWith(string appsFlyerDevKey, string appIdentifier)
        {
            return new AppsFlyerTagger(appsFlyerDevKey, appIdentifier);
        }

        /// <summary>
        /// Passes an empty app identifier along with the given package name.
        /// </summary>
        public static AppsFlyerTagger ForAndroidWith(string appsFlyerDevKey, string androidPackageName)
        {
            string androidPackage = androidPackageName;
            string appIdentifier = string.Empty;
            string devKey = appsFlyerDevKey;
            return new AppsFlyerTagger(devKey, appIdentifier, androidPackage);
        }

        public static AppsFlyerTagger ForAllPlatformsWith(string appsFlyerDevKey, string appIdentifier,
            string androidPackageName)
        {
            return new AppsFlyerTagger(appsFlyerDevKey, appIdentifier, androidPackageName);
        }

        /// <summary>
        /// Must run before InitializeAppsFlyer so the key and debug flag are in place when init is
        /// called.
        /// </summary>
        private static void BeforeInitialize(string devKey)
        {
            AppsFlyer.setAppsFlyerKey(devKey);
            AppsFlyer.setIsDebug(true);
        }

        private void InitializeAppsFlyer(string appsFlyerDevKey, string appIdentifier = "", string androidPackageName = "")
        {
            // Only the package name reaches setAppID.
            AppsFlyer.setAppID(androidPackageName);
            AppsFlyer.init(appsFlyerDevKey, "AppsFlyerTrackerCallbacks");
        }

        public void SetUserAnalyticsPropertyKeys(IUserPropertyKeys userPropertyKeys)
        {
            this.userPropertyKeys = userPropertyKeys;
        }

        public void AddEventProvider(IEventProvider eventProvider)
        {
            eventProvider.RegisterRevenueTagger(this);
            eventProvider.RegisterTagger(this);
            eventProvider.OnUserInfoUpdate(new UserUpdateEvent(UpdateUserInfo));
        }

        public void TagEvent(string eventKey, Data.Properties properties)
        {
            var eventValues = new Dictionary<string, string>();
            // Each value must be non-null because ToString is called on it; for example, a value 3
            // becomes "3".
            foreach (KeyValuePair<string, object> keyValuePair in properties.Data)
            {
                eventValues.Add(keyValuePair.Key, keyValuePair.Value.ToString());
            }
            AppsFlyer.trackRichEvent(eventKey, eventValues);
        }

        public void RevenueTagEvent(Data.RevenueProperties revenueProperties)
        {
            const string afPurchase = "af_purchase";
            Dictionary<string, string> eventValue = new Dictionary<string, string>();
            eventValue.Add("af_content_id", revenueProperties.ProductId);
            // Price and quantity are sent as their ToString text; for example, quantity 2 becomes
            // "2".
            eventValue.Add("af_revenue", revenueProperties.Price.ToString());
            eventValue.Add("af_quantity", revenueProperties.Quantity.ToString());
            AppsFlyer.trackRichEvent(afPurchase, eventValue);
        }

        public void UpdateUserInfo(UserInfo userInfo)
        {
            AppsFlyer.setCustomerUserID(userInfo.Id);
        }
    }
}
