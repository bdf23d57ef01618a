/*
 * Asynchronous store of item request notifications. Put signals completion with Unit, Get looks up
 * a notification by its type, and FindAll emits the stored notifications as a stream.
 */
using UniRx;

namespace ItemRequests.Core.Domain
{
    public interface ItemRequestNotificationRepository
    {
        IObservable<Unit> Put(ItemRequestNotification notification);
        IObservable<ItemRequestNotification> Get(ItemRequestNotification.NotificationType type);
        IObservable<ItemRequestNotification> FindAll();
    }
}
