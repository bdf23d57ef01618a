/*
 * Wraps the adapter's ClearAll as an action object: With binds it to an INotificatorAdapter, and
 * each Execute forwards one ClearAll call.
 */
using Garvotor.Notifications.Domain;

namespace Garvotor.Notifications.Actions
{
    public class ClearShownNotifications
    {
        private INotificatorAdapter _notificatorAdapter;

        private ClearShownNotifications(INotificatorAdapter adapter)
        {
            _notificatorAdapter = adapter;
        }

        public static ClearShownNotifications With(INotificatorAdapter adapter)
        {
            return new ClearShownNotifications(adapter);
        }

        public void Execute()
        {
            _notificatorAdapter.ClearAll();
        }
    }
}
