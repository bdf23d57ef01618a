/*
 * Builds an ItemRequestButtonPresenter for the view passed by the controller's Init. It combines
 * that view with services from ItemRequestProvider, the time-based scheduler used for the
 * countdown, and the main-thread scheduler on which creation results are observed. Each call
 * builds a new presenter.
 */
using Garvotor.Presentation.Views.Toasts;
using ItemRequests.Core.Actions;
using ItemRequests.Core.Domain;
using ItemRequests.Core.Events;
using ItemRequests.Infrastructure.Providers;
using UniRx;

namespace ItemRequests.Presentation.Buttons
{
    public static class ItemRequestButtonPresenterProvider
    {
            
        public static ItemRequestButtonPresenter Provide(ItemRequestButtonView view)
        {
            return new ItemRequestButtonPresenter(view, 
                ItemRequestProvider.ProvideI18nTexts(), 
                ItemRequestProvider.ProvideCreateItemRequest(),
                ItemRequestProvider.ProvideGetRemainingTimeToNewItemRequest(),
                ItemRequestProvider.ProvideRemainingTimeChangedSubject(),
                Scheduler.DefaultSchedulers.TimeBasedOperations,
                ItemRequestProvider.ProvideToast(),
                ItemRequestProvider.ProvideItemRequestAnalyticsEventsSubject(),
                Scheduler.MainThread
            );
        }
                
    }
}
