/*
 * Extension helpers that classify chat items and render them as one-line debug strings; every
 * formatting method goes through Format.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Recyclers.Utils;

namespace Recyclers.Domain.Models
{
    public static class ChatItemExtensions
    {
        public static bool HasDateTrusted(this ChatItem chatItem)
        {
            // True only for MessageView and EventSeparator instances.
            return chatItem is MessageView || chatItem is EventSeparator;
        }

        public static string ToDebugString(this IEnumerable<ChatItem> list)
        {
            // Entries are joined by a comma and a newline under a "[ChatItemList]" header line.
            return $"[ChatItemList]{Environment.NewLine}{string.Join("," + Environment.NewLine, list.Select(Format).ToArray())}";
        }

        public static string[] ToLog(this IEnumerable<ChatItem> list)
        {
            return list.Select(Format).ToArray();
        }

        public static string ToDebugString(this ChatItem chatItem)
        {
            return Format(chatItem);
        }

        private static string Format(ChatItem chatItem)
        {
            var more = string.Empty;
            // Both message types are cast to MessageView, so an item of those types that is not a
            // MessageView throws InvalidCastException; date separators and unlisted types leave
            // the content empty.
            switch (chatItem.ChatItemType)
            {
                case ChatItemType.MessageIn:
                case ChatItemType.MessageOut:
                    var messageView = (MessageView)chatItem;
                    more = $"[SenderId='{messageView.Sender}', SenderName='{messageView.UserName}', IsHeader='{messageView.IsHeader}', body='{messageView.Body}']";
                    break;
                case ChatItemType.DateSeparator:
                    break;
                case ChatItemType.UnreadSeparator:
                    more = ((UnreadSeparator) chatItem).UnreadCount + " UNREADS";
                    break;
                case ChatItemType.EventSeparator:
                    more = ((EventSeparator) chatItem).Description;
                    break;
                
            }
            // Keeps only the last 12 characters of longer ids, e.g. a 20-character id loses its
            // first 8; ids of 12 or fewer characters stay whole.
            var shortId = chatItem.Id.Length > 12 ? chatItem.Id.Substring(chatItem.Id.Length - 12) : chatItem.Id;
            
            // The date is converted with ToDateTime and formatted with the "g" pattern in the
            // invariant culture, so the output does not depend on the device locale.
            return $"Date='{chatItem.GetDate().ToDateTime().ToString("g", CultureInfo.InvariantCulture)} Id='{shortId}' ChatItemType='{chatItem.ChatItemType}' Content='{more}'";
        }
    }
}
