/*
 * Wraps one adapter call as an action object: With builds it around an INotificatorAdapter, and
 * Execute passes the given Android channel name straight to SetAndroidChannelName.
 */
using Garvotor.Notifications.Domain;

namespace Garvotor.Notifications.Actions
{
    public class AssignAndroidChannelName
    {
        private readonly INotificatorAdapter _notificatorAdapter;

        /// <summary>
        /// The constructor is private, so With is the only way to create the action.
        /// </summary>
        private AssignAndroidChannelName(INotificatorAdapter notificatorService)
        {
            _notificatorAdapter = notificatorService;
        }

        public static AssignAndroidChannelName With(INotificatorAdapter notificatorService)
        {
            return new AssignAndroidChannelName(notificatorService);
        }

        public void Execute(string channelName)
        {
            _notificatorAdapter.SetAndroidChannelName(channelName);
        }
    }
}
