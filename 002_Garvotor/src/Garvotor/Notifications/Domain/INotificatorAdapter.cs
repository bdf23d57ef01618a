/*
 * Adapter over a platform notification system. It sets the Android channel id and name, schedules
 * a notification for a date, cancels or clears notifications, resets the badge number, and reports
 * whether notifications are enabled.
 */
namespace Garvotor.Notifications.Domain
{
	public interface INotificatorAdapter
	{
		void SetAndroidChannelId(string channelId);
		void SetAndroidChannelName(string channelName);
		void Schedule(Notification notification, Date date);
		void CancelAll();
		void ClearAll();
		void ClearBadgeNumber();
		bool NotificationsEnabled();
	}
}
