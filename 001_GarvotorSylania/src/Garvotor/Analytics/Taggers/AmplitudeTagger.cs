/*
 * Sends events, revenue and user info to Amplitude through its shared Instance. The constructor
 * configures that instance in a fixed order: session tracking and logging are switched on before
 * init with the API key, and startSession follows init. Because Instance is shared, each new
 * tagger configures the same object again. AddEventProvider then wires TagEvent, RevenueTagEvent
 * and UpdateUserInfo to a provider.
 */
using Garvotor.Analytics;
using Garvotor.Analytics.Taggers.Design;
using Garvotor.Analytics.User;

namespace Garvotor.Analytics.Taggers
{
    public class AmplitudeTagger : IAnalyticsTagger, ITagEvent, IRevenueEvent, IUserUpdateEvent
    {
        private readonly Amplitude amplitude;

        public AmplitudeTagger(string apiKey)
        {
            amplitude = Amplitude.Instance;
            amplitude.trackSessionEvents(true);
            amplitude.logging = true;
            amplitude.init(apiKey);
            amplitude.startSession();
        }

        public string Id
        {
            get { return "amplitude"; }
        }

        /// <summary>
        /// Amplitude receives the whole property map as it is, so it needs no key names.
        /// </summary>
        public void SetUserAnalyticsPropertyKeys(IUserPropertyKeys userAnalyticsPropertyKeys)
        {
            // noop
        }

        public void AddEventProvider(IEventProvider eventProvider)
        {
            eventProvider.RegisterRevenueTagger(this);
            eventProvider.RegisterTagger(this);
            eventProvider.OnUserInfoUpdate(new UserUpdateEvent(UpdateUserInfo));
        }

        public void TagEvent(string eventKey, Data.Properties properties)
        {
            amplitude.logEvent(eventKey, properties.Data);
        }

        public void UpdateUserInfo(UserInfo userInfo)
        {
            amplitude.setUserId(userInfo.Id);
            amplitude.setUserProperties(userInfo.Properties.Data);
        }

        public void RevenueTagEvent(Data.RevenueProperties revenueProperties)
        {
            // The receipt form is used only when both receipt and signature are present. If either
            // is null, the revenue is logged with product, quantity and price alone.
            if (revenueProperties.Receipt != null && revenueProperties.ReceiptSignature != null)
            {
                amplitude.logRevenue(revenueProperties.ProductId, revenueProperties.Quantity, revenueProperties.Price, revenueProperties.Receipt, revenueProperties.ReceiptSignature);
            }
            else
            {
                amplitude.logRevenue(revenueProperties.ProductId, revenueProperties.Quantity, revenueProperties.Price);
            }
        }
    }
}
