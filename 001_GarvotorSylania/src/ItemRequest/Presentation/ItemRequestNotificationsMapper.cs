using System.Collections.Generic;
using ItemRequests.Core.Domain;
using ItemRequestNotification = ItemRequests.Core.Domain.ItemRequestNotification;

namespace Garvotor.Sylania.ItemRequest.Presentation
{
    /// <summary>
    /// Maps notification types to the translation keys of the messages shown for them.
    /// </summary>
    public static class ItemRequestNotificationsMapper
    {
        private static readonly Dictionary<ItemRequestNotification.NotificationType, string> Dictionary =
            new Dictionary<ItemRequestNotification.NotificationType, string>
            {
                {ItemRequestNotification.NotificationType.OPENED_REQUEST, "TID_clan_request_new_lives"},
                {ItemRequestNotification.NotificationType.SOME_REQUEST_COMPLETED, "TID_clan_push_request_lives"}
            };

        /// <summary>
        /// Throws KeyNotFoundException for any type without an entry; only OPENED_REQUEST and
        /// SOME_REQUEST_COMPLETED have one.
        /// </summary>
        public static string Get(ItemRequestNotification.NotificationType key)
        {
            return Dictionary[key];
        }
    }
}
