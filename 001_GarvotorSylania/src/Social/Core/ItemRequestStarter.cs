/*
 * Builds and wires the item request module for life requests. Initialize configures the reward
 * presenter factory with the translator, registers RequestItem as the social module's item id
 * provider, and sets the reminder delay and item resources. It also schedules a local notification
 * for each notification the module emits. RequestItem calls the OnItemRequest delegate, so that
 * delegate must be assigned before the social module asks for an item.
 */
using System;
using Garvotor.Sylania.ItemRequest.Presentation;
using Garvotor.Sylania.ItemRequest.Presentation.Popups;
using Garvotor.Sylania.Notifications.Core;
using Garvotor.Translation;
using ItemRequests;
using ItemRequests.Core.Domain;
using ItemRequests.Presentation.Services;
using Garvotor.Notifications.Domain;
using SocialModule.Presentation;
using UniRx;
using UnityEngine;

namespace Garvotor.Sylania.Social.Core
{
    public class ItemRequestStarter
    {
        /// <summary>
        /// The item id emitted for every approved request, and the id placed in the item resources.
        /// </summary>
        private const string LifeItemId = "live";
        private const long ItemRequestCreationAvailableReminderDelayInMillisForProd = 604800000L;

        private readonly Translator translator;
        private readonly LocalNotificationsService localNotificationsService;
        public Func<IObservable<bool>> OnItemRequest;

        /// <summary>
        /// Leaves the translator and the notification service null, and both are used once
        /// Initialize runs.
        /// </summary>
        public ItemRequestStarter()
        {
        }

        public ItemRequestStarter(Translator translator, LocalNotificationsService localNotificationsService)
        {
            this.translator = translator;
            this.localNotificationsService = localNotificationsService;
        }
        
        public ItemRequestModule Initialize()
        {
            var module = new ItemRequestModule();

            ItemRequestRewardPresenterFactory.Configure(translator);

            SocialModule.Presentation.SocialModule.ItemToRequestIdProvider(RequestItem);
            
            module.SetItemRequestCreationAvailableReminderDelayInMillis(GetReminderDelay());
            
            module.ItemResources(new ItemToRequestSpriteService(), GetItemResources());
            
            module.ObserveSchedulableNotifications().Subscribe(ScheduleLocalNotification);

            return module;
        }

        private void ScheduleLocalNotification(ItemRequestNotification notification)
        {
            // The delay is measured against the device's local clock at the moment of scheduling.
            var notificationDate = Date.FromCustom(notification.when - DateTime.Now);
            // The notification type is mapped to a translation key before it is translated.
            var notificationText = translator.Translate(ItemRequestNotificationsMapper.Get(notification.notificationType));
            // The type's name is passed along with the translated text.
            localNotificationsService.Schedule(notificationDate, notification.notificationType.ToString(), notificationText);
        }

        private static long GetReminderDelay()
        {
            long creationAvailableReminderDelayInMillis;

            creationAvailableReminderDelayInMillis = ItemRequestCreationAvailableReminderDelayInMillisForProd;

            return creationAvailableReminderDelayInMillis;
        }

        private static ItemResources GetItemResources()
        {
            // The sprite name is followed by translation keys, in the order the ItemResources
            // constructor takes them.
            return new ItemResources(LifeItemId, "Item06", "TID_clan_life", "TID_clan_life_request", "TID_clan_life_requesting", "TID_clan_life_received_plural",
                "TID_clan_request_wait_lives");
        }

        private IObservable<string> RequestItem()
        {
            var requestLife = OnItemRequest();

            // Each true value from OnItemRequest becomes one "live" id; false values emit nothing.
            return requestLife.Where(value => value).SelectMany(Observable.Return(LifeItemId));
        }
    }
}
