/*
 * Registers for push notifications and reads registration data as a Maybe. Tapped and foreground
 * notifications arrive as two separate streams.
 */
using Functional.Maybe;
using UniRx;

namespace Garvotor.Sylania.Notifications.Core
{
    public interface PushNotifications
    {
        IObservable<string> Register();

        Maybe<string> GetRegistrationData();

        IObservable<Notification> TappedNotifications();

        IObservable<Notification> ForegroundNotifications();
    }
}
