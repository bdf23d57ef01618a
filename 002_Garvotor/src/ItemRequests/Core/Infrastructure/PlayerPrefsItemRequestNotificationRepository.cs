/*
 * Stores each notification's when value as DateTime ticks in PlayerPrefs, one key per notification
 * type, built from this class's namespace and the type. Put writes only when its observable is
 * subscribed, then emits one Unit. Get emits nothing for a type with no key, or else one rebuilt
 * notification. FindAll runs Get for each type from ItemRequestNotification.Types().
 */
using System;
using ItemRequests.Core.Domain;
using UniRx;
using UnityEngine;
using Observable = UniRx.Observable;

namespace  ItemRequests.Core.Infrastructure
{
    public class PlayerPrefsItemRequestNotificationRepository: ItemRequestNotificationRepository
    {
        public IObservable<Unit> Put(ItemRequestNotification notification)
        {
            return Observable.Create<Unit>(
                observer =>
                {
                    PlayerPrefs.SetString(Key(notification.notificationType), notification.when.Ticks.ToString());
                    PlayerPrefs.Save();
                    observer.OnNext(Unit.Default);
                    observer.OnCompleted();
                    return Disposable.Empty;
                });
        }

        public IObservable<ItemRequestNotification> Get(ItemRequestNotification.NotificationType type)
        {
            // The rebuilt DateTime keeps the ticks but not the original DateTimeKind.
            return Observable.Return(type)
                .Where(t => PlayerPrefs.HasKey(Key(type)))
                .Select(t => new ItemRequestNotification(type, new DateTime(Convert.ToInt64(PlayerPrefs.GetString(Key(type), "0")))));
        }

        public IObservable<ItemRequestNotification> FindAll()
        {
            return ItemRequestNotification.Types().SelectMany(type => Get(type));
        }

        private static string Key(ItemRequestNotification.NotificationType notificationType)
        {
            // Example: a type whose text is X gives the key "ItemRequests.Core.Infrastructure.X".
            return typeof(PlayerPrefsItemRequestNotificationRepository).Namespace + "." + notificationType;
        }
    }
}
