/*
 * Pairs a notification type with the time it applies to, and offers an observable that lists every
 * notification type.
 */
using System;
using UniRx;

namespace ItemRequests.Core.Domain
{
    public class ItemRequestNotification
    {
        public enum NotificationType
        {
            ItemRequestCreationAvailable = 0,
            ItemRequestCreationAvailableReminder = 1,
        }

        public ItemRequestNotification(NotificationType notificationType, DateTime @when)
        {
            this.notificationType = notificationType;
            this.@when = @when;
        }

        public NotificationType notificationType { get; private set; }

        public DateTime @when { get; private set; }

        public bool Is(NotificationType type)
        {
            return type.Equals(notificationType);
        }

        public static IObservable<NotificationType> Types()
        {
            return Observable.Create<NotificationType>(observer =>
            {
                // Enum.GetValues returns values ordered by their numeric value, so subscribers get
                // ItemRequestCreationAvailable and then ItemRequestCreationAvailableReminder
                // before completion.
                foreach (var type in Enum.GetValues(typeof (NotificationType)))
                {
                    observer.OnNext((NotificationType) type);
                }
                observer.OnCompleted();

                // All values are emitted synchronously before this return, so nothing is left to
                // cancel and an empty disposable suffices; each subscription repeats the whole
                // sequence.
                return Disposable.Empty;
            });
        }

        public override string ToString()
        {
            return string.Concat(GetType(), " {", notificationType.ToString(), " ", @when.ToString(), "}");            
        }
    }
}
