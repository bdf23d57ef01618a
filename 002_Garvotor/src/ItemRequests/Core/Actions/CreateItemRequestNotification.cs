/*
 * Stores a notification and then pushes it to the notification observer.
 */
using ItemRequests.Core.Domain;
using UniRx;

namespace ItemRequests.Core.Actions
{
    /// <summary>
    /// Keeps a notification to schedule and tells who listens for them.
    /// </summary>
    public class CreateItemRequestNotification
    {
        private readonly ItemRequestNotificationRepository repository;
        private readonly IObserver<ItemRequestNotification> notificationObserver;

        public CreateItemRequestNotification(ItemRequestNotificationRepository repository,
            IObserver<ItemRequestNotification> notificationObserver)
        {
            this.repository = repository;
            this.notificationObserver = notificationObserver;
        }

        public IObservable<Unit> Execute(ItemRequestNotification notification)
        {
            // Do runs only on values that Put emits to a subscriber. If the returned observable is
            // never subscribed, or Put emits nothing, the observer hears nothing.
            return repository.Put(notification).Do(_ => notificationObserver.OnNext(notification));
        }
    }
}
