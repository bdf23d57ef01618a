/*
 * Builds an ItemRequestListPresenter for a view, passing in the social item request service, the
 * main-thread scheduler and the analytics subject.
 */
using SocialModule.Core.Domain.Social;
using UniRx;

namespace SocialModule.Presentation.ItemRequests.Lists
{
	public static class ItemRequestListPresenterProvider
	{
		public static ItemRequestListPresenter Provide(ItemRequestListView view)
		{
			return new ItemRequestListPresenter(
				view,
				SocialFactory.ProvideItemRequestService(),
				Scheduler.MainThread,
				SocialFactory.ProvideAnalyticsSubject());
		}
	}
}
