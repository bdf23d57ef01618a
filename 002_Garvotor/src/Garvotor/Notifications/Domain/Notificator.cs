using System;
using UniRx;
using Garvotor.Notifications.Actions;
using Garvotor.Notifications.Domain.LocalNotifications.Adapters;
using Garvotor.Notifications.Domain.LocalNotifications.Registration;
using Garvotor.Notifications.Domain.LocalNotifications.Registration.Provider;

namespace Garvotor.Notifications.Domain
{
    public class Notificator
    {
        readonly ScheduleNotification _scheduledNotification;
        readonly Cancelnotifications _cancelSchedulednotification;
        readonly ClearShownNotifications _clearShownNotifications;
        readonly RegisterNotifications _registerNotifications;
        readonly AssignAndroidChannelId _assignAndroidChannelId;
        readonly AssignAndroidChannelName _assignAndroidChannelName;

        Notificator(IRegistrationProvider registrationProvider, INotificatorAdapter adapter)
        {
            _scheduledNotification = ScheduleNotification.With(adapter);
            _registerNotifications = RegisterNotifications.With(registrationProvider);
            _cancelSchedulednotification = Cancelnotifications.With(adapter);
            _clearShownNotifications = ClearShownNotifications.With(adapter);
            _assignAndroidChannelId = AssignAndroidChannelId.With(adapter);
            _assignAndroidChannelName = AssignAndroidChannelName.With(adapter);

        }

        public static Notificator New()
        {
            return new Notificator(GetDefaultRegistrationProvider(), GetAdapter());
        }

        public static Notificator With(IRegistrationProvider registrationProvider)
        {
            return new Notificator(registrationProvider, GetAdapter());
        }

        public static Notificator With(INotificatorAdapter notificatorAdapter)
        {
            return new Notificator(GetDefaultRegistrationProvider(), notificatorAdapter);
        }

                public static Notificator With(IRegistrationProvider registrationProvider, INotificatorAdapter notificatorAdapter)
        {
            return new Notificator(registrationProvider, notificatorAdapter);
        }

        static INotificatorAdapter GetAdapter()
        {
            #if UNITY_EDITOR
            return new FakeNotificator();
            #else
            #if UNITY_IOS
            return new iOSNotificator();
            #elif UNITY_ANDROID
            return new AndroidNotificator();
            #else
            return new FakeNotificator();
            #endif
            #endif
        }

        static IRegistrationProvider GetDefaultRegistrationProvider()
        {
            #if UNITY_EDITOR
            return new FakeNotificationRegistration();
            #else
            #if UNITY_IOS
            return new iOSNotificationRegistration();
            #elif UNITY_ANDROID
            return new AndroidNotificationRegistration();
            #else
            return new FakeNotificationRegistration();
            #endif
#endif
        }

        public void Register(Action<string> successCallback, Action<Exception> errorCallback)
        {
            _registerNotifications.Execute().Subscribe(successCallback, errorCallback);
        }

        public void Schedule(Notification notification, Date date)
        {
            _scheduledNotification.Execute(notification, date);
        }

        public void ClearAndCancelAll()
        {
            _clearShownNotifications.Execute();
            _cancelSchedulednotification.Execute();
        }

        public void CancelAll()
        {
            _cancelSchedulednotification.Execute();
        }

        public void ClearAll()
        {
            _clearShownNotifications.Execute();
        }

        public void SetAndroidChannelId(string channelId)
        {
            _assignAndroidChannelId.Execute(channelId);
        }

        public void SetAndroidChannelName(string channelName)
        {
            _assignAndroidChannelName.Execute(channelName);
        }
    }
}
