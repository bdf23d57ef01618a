/*
 * Source of analytics events. Taggers register with it for revenue and tag events, and it also
 * takes a user info update callback.
 */
using Garvotor.Analytics.Taggers.Design;

namespace Garvotor.Analytics
{
	public interface IEventProvider
	{
		void RegisterRevenueTagger(IRevenueEvent tagger);
		void RegisterTagger(ITagEvent tagger);
		void OnUserInfoUpdate(UserUpdateEvent userInfoUpdateHandler);
	}
}
