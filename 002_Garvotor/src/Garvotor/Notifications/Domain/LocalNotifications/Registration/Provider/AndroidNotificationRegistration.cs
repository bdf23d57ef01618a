/*
 * Satisfies the registration interface on Android without any native call: subscribing immediately
 * emits an empty string and completes, and returns an empty disposable since there is nothing to
 * cancel.
 */
using UniRx;

namespace Garvotor.Notifications.Domain.LocalNotifications.Registration.Provider
{
    public class AndroidNotificationRegistration : IRegistrationProvider
    {
        public IObservable<string> Register()
        {
            return  Observable.Create<string>(observer =>
                                              {
                                                  observer.OnNext(string.Empty);
                                                  observer.OnCompleted();
                                                  return UniRx.Disposable.Empty;
                                              });        	
        }
    }
}
