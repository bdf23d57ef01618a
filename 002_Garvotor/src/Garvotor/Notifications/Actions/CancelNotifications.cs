/*
 * Wraps the adapter's CancelAll as an action object: With binds it to an INotificatorAdapter, and
 * each Execute forwards one CancelAll call.
 */
using Garvotor.Notifications.Domain;

namespace Garvotor.Notifications.Actions
{
    public class Cancelnotifications
    {
        private readonly INotificatorAdapter _notificatorAdapter;

        /// <summary>
        /// The constructor is private, so instances come only from With.
        /// </summary>
        private Cancelnotifications(INotificatorAdapter notificatorService)
        {
            _notificatorAdapter = notificatorService;
        }

        public static Cancelnotifications With(INotificatorAdapter notificatorService)
        {
            return new Cancelnotifications(notificatorService);
        }

        public void Execute()
        {
            _notificatorAdapter.CancelAll();
        }
    }
}
