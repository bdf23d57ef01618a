/*
 * Simulates push registration for the editor: a coroutine waits one second, then emits a fixed
 * token and completes, or reports an error if the token is empty.
 */
using System;
using System.Collections;
using UniRx;

namespace Garvotor.Notifications.Domain.LocalNotifications.Registration.Provider
{
    public class FakeNotificationRegistration : IRegistrationProvider
    {
        int TIME_OUT_SECONDS = 5;
        public UniRx.IObservable<string> Register()
        {
            return Observable.FromCoroutine<string>(
                (observer, token) => RegistrationCoroutine(observer))
                    .Timeout(TimeSpan.FromSeconds(TIME_OUT_SECONDS));
        }

        IEnumerator RegistrationCoroutine(UniRx.IObserver<string> observer)
        {
            yield return UniRx.Observable.Timer(TimeSpan.FromSeconds(1)).ToYieldInstruction();

            string token = "SHGJSHS56G2G3HJGY23U7SYG2YUTSYYY27TGHGSJHGSJHSGS";


            // The token is a constant, so only the success branch runs as written.
            if (!string.IsNullOrEmpty(token))
            {
                observer.OnNext(token);
                observer.OnCompleted();
            }
            else
            {
                observer.OnError(new Exception("Push notifications registration failed with error: " + "FAKE ERROR"));
            }

        }
    }
}
