/*
 * Maps item-request notification types to the translation keys used for their text. A static table
 * holds the mapped types, and Get is a plain indexer lookup over it.
 */
using System.Collections.Generic;
using ItemRequests.Core.Domain;
using ItemRequestNotification = ItemRequests.Core.Domain.ItemRequestNotification;

namespace Garvotor.Sylania.ItemRequest.Presentation
{
    public static class ItemRequestNotificationsMapper
    {
        /// <summary>
        /// Built once when the class is first used and never modified afterwards, so every caller
        /// shares the same table.
        /// </summary>
        private static readonly Dictionary<ItemRequestNotification.NotificationType, string> Dictionary =
            new Dictionary<ItemRequestNotification.NotificationType, string>
            {
                {ItemRequestNotification.NotificationType.ItemRequestCreationAvailable, "TID_clan_request_new_lives"},
                {ItemRequestNotification.NotificationType.ItemRequestCreationAvailableReminder, "TID_clan_push_request_lives"}
            };

        /// <summary>
        /// Throws KeyNotFoundException for any type without an entry; both types of the module have one.
        /// </summary>
        public static string Get(ItemRequestNotification.NotificationType key)
        {
            return Dictionary[key];
        }
    }
}
