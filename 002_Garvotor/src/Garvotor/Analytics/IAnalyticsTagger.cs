/*
 * Analytics backend identified by Id. It is given the user property key names and is fed events by
 * the event providers added to it.
 */
using Garvotor.Analytics.User;

namespace Garvotor.Analytics
{
    public interface IAnalyticsTagger
    {
        string Id {get;}
        void SetUserAnalyticsPropertyKeys(IUserPropertyKeys userPropertyKeys);
        void AddEventProvider(IEventProvider eventProvider);
    }
}
