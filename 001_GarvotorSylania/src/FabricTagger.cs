/*
 * Forwards analytics events, purchases and user identity to Fabric: custom events go to Answers,
 * purchases go to Answers' purchase log, and user id, name and email go to Crashlytics.
 * AddEventProvider subscribes this tagger to a provider's revenue, event and user-update streams.
 * UpdateUserInfo looks up the name and email by the keys set through SetUserAnalyticsPropertyKeys,
 * so that setter must run before any user update arrives.
 */
using System.Collections.Generic;
using Garvotor.Analytics;
using Garvotor.Analytics.Taggers.Design;
using Garvotor.Analytics.User;
using Fabric.Answers;
using Fabric.Crashlytics;

public class FabricTagger : IAnalyticsTagger, ITagEvent, IUserUpdateEvent, IRevenueEvent
{
    /// <summary>
    /// Keys that name the username and email entries in UserInfo properties; it stays null until
    /// SetUserAnalyticsPropertyKeys is called.
    /// </summary>
    private IUserPropertyKeys userPropertyKeys;

    public string Id
    {
        get { return "fabric"; }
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

    public void TagEvent(string eventKey, Garvotor.Analytics.Data.Properties properties)
    {
        Answers.LogCustom(eventKey, properties.Data);
    }
	
    public void UpdateUserInfo(UserInfo userInfo)
    {
        // A null or empty id leaves the Crashlytics identifier as it was instead of clearing it.
        if (!string.IsNullOrEmpty(userInfo.Id))
        {
            Crashlytics.SetUserIdentifier(userInfo.Id);
        }
        if (userInfo.ContainsProperty(userPropertyKeys.USERNAME))
        {
            Crashlytics.SetUserName((userInfo.Properties[userPropertyKeys.USERNAME]).ToString());
        }
        if (userInfo.ContainsProperty(userPropertyKeys.EMAIL))
        {
            Crashlytics.SetUserEmail((userInfo.Properties[userPropertyKeys.EMAIL]).ToString());
        }
    }

    public void RevenueTagEvent(Garvotor.Analytics.Data.RevenueProperties revenueProperties)
    {
        // Only the price and product id are filled. Convert.ToDecimal accepts the price whatever
        // its numeric type, and quantity is sent as a custom attribute.
        Answers.LogPurchase(System.Convert.ToDecimal(revenueProperties.Price), null, null, null, null,
        revenueProperties.ProductId, new Dictionary<string, object>
        {
            {"quantity", revenueProperties.Quantity}
        });
    }
}
