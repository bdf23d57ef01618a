/*
 * Forwards scheduling, cancelling and clearing to a native Java singleton through Unity's JNI
 * bridge. The constructor fetches that singleton once, and each method then calls a named Java
 * method on it, so the argument lists here must match the Java signatures in type and order.
 * Launch dates are sent as UTC milliseconds since the Unix epoch.
 */
using System;
using UnityEngine;

namespace Garvotor.Notifications.Domain.LocalNotifications.Adapters
{
    public class AndroidNotificator : INotificatorAdapter
    {
        AndroidJavaObject _androidJavaObject;
        readonly string nativeClassPath = "com.garvotor.localnotifications.LocalNotificationManager";

        public AndroidNotificator()
        {
            _androidJavaObject = GetNativeJavaObject();
        }

        AndroidJavaObject GetNativeJavaObject()
        {
            // The class handle is disposed once getInstance returns; the returned object is kept
            // in the field for later calls.
            using (AndroidJavaClass jc = new AndroidJavaClass(nativeClassPath))
            {
                _androidJavaObject = jc.CallStatic<AndroidJavaObject>("getInstance");
            }
            return _androidJavaObject;
        }

        public void SetAndroidChannelId(string channelId)
        {
            _androidJavaObject.Call("setChannelId", new object[]{
                                                                   channelId
                                                               });
        }

        public void SetAndroidChannelName(string channelName)
        {
            _androidJavaObject.Call("setChannelTitle", new object[]{
                                                                       channelName
                                                                   });
        }

        public void Schedule(Notification notification, Date date)
        {
            // Arguments are positional: timestamp, title, message, ticker, small and large image
            // names, sound, payload as JSON text or null, and badge number.
            _androidJavaObject.Call("scheduleLocalNotification", new object[]{
                GetTimestamp(date.Value),
                notification.Title,
                notification.Message,
                notification.Ticker,
                notification.SmallImageName,
                notification.LargeImageName,
                notification.SoundName,
                notification.Payload?.ToString(),
                notification.BadgeNumber
            });
        }

        long GetTimestamp(System.DateTime aDate)
        {
            var refDate = new System.DateTime(1970, 1, 1, 0,0,0, DateTimeKind.Utc);

            // ToUniversalTime treats the DateTime.Now-based value as local time before
            // subtracting, so the result does not depend on the time zone; a value equal to
            // 00:00:10 UTC on 1 January 1970 gives 10000.
            TimeSpan diff = (aDate.ToUniversalTime() - refDate);
            return (long)(diff.TotalMilliseconds);
        }

        public void CancelAll()
        {
            _androidJavaObject.Call("cancelAllLocalNotifications");
        }

        public void ClearAll()
        {
            _androidJavaObject.Call("clearLocalNotifications");
        }

        public void ClearBadgeNumber()
        {}

        public void Clear()
        {
            _androidJavaObject.Call("clearLocalNotifications");
        }

        public bool NotificationsEnabled()
        {
            return _androidJavaObject.Call<bool>("areNotificationsEnabled");
        }
    }
}
