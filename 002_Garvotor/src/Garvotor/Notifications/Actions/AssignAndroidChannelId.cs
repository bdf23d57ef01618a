/*
 * Wraps one adapter call as an action object: With builds it around an INotificatorAdapter, and
 * Execute passes the given Android channel id straight to SetAndroidChannelId.
 */
using Garvotor.Notifications.Domain;

namespace Garvotor.Notifications.Actions
{
    public class AssignAndroidChannelId
    {
        private readonly INotificatorAdapter _notificatorAdapter;

        /// <summary>
        /// The constructor is private, so With is the only way to create the action.
        /// </summary>
        private AssignAndroidChannelId(INotificatorAdapter notificatorService)
        {
            _notificatorAdapter = notificatorService;
        }

        public static AssignAndroidChannelId With(INotificatorAdapter notificatorService)
        {
            return new AssignAndroidChannelId(notificatorService);
        }

        public void Execute(string channelId)
        {
            _notificatorAdapter.SetAndroidChannelId(channelId);
        }
    }
}
