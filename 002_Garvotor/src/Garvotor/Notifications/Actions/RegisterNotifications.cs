/*
 * Wraps registration as an action object: With binds it to an IRegistrationProvider, and Execute
 * returns that provider's Register observable.
 */
using Garvotor.Notifications.Domain.LocalNotifications.Registration;
using UniRx;

namespace Garvotor.Notifications.Actions
{
    public class RegisterNotifications
    {
        private IRegistrationProvider _registrationProvider;

        private RegisterNotifications(IRegistrationProvider registrationProvider)
        {
            _registrationProvider = registrationProvider;
        }

        public static RegisterNotifications With(IRegistrationProvider registrationProvider)
        {
            return new RegisterNotifications(registrationProvider);
        }

        /// <summary>
        /// Execute neither subscribes nor transforms anything; the caller gets the provider's
        /// IObservable&lt;string&gt; and receives whatever strings it emits.
        /// </summary>
        public IObservable<string> Execute()
        {
            return _registrationProvider.Register();
        }
    }
}
