/*
 * Streams the stored item-request notifications one by one from the repository's FindAll.
 */
using ItemRequests.Core.Domain;
using UniRx;

namespace ItemRequests.Core.Actions
{
    public class GetItemRequestNotifications
    {
        private readonly ItemRequestNotificationRepository repository;
        private readonly IScheduler scheduler;

        public GetItemRequestNotifications(ItemRequestNotificationRepository repository, IScheduler scheduler)
        {
            this.repository = repository;
            this.scheduler = scheduler;
        }

        public IObservable<ItemRequestNotification> Execute()
        {
            // SubscribeOn moves the subscription, and so the start of the read, onto the given
            // scheduler.
            return repository.FindAll().SubscribeOn(scheduler);
        }
    }
}
