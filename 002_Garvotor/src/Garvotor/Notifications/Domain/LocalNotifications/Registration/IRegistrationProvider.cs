/*
 * Performs registration asynchronously and emits a string result.
 */
using UniRx;

namespace Garvotor.Notifications.Domain.LocalNotifications.Registration
{
    public interface IRegistrationProvider
    {
        IObservable<string> Register();
    }
}
