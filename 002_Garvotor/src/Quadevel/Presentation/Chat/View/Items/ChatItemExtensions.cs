/*
 * Builds one-line debug descriptions of chat items, singly or as a list, for logging. Both public
 * overloads go through Format, which reads the type tag to choose the content text and then adds
 * the date, the type and a shortened Id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quadevel.Core;
using Quadevel.Presentation.Chat.Model;

namespace Quadevel.Presentation.Chat.View.Items
{
    public static class ChatItemExtensions
    {
        public static string ToDebugString(this IEnumerable<ChatItem> list)
        {
            // The output is a header line followed by each item's description, joined by a comma
            // and a newline; an empty list gives the header and a newline.
            return "[ChatItemList]" + Environment.NewLine + string.Join("," + Environment.NewLine, list.Select(Format).ToArray());
        }

        public static string ToDebugString(this ChatItem chatItem)
        {
            return Format(chatItem);
        }
        
        private static string Format(ChatItem chatItem)
        {
            var item = string.Empty;
            // Each cast relies on Type matching the item's runtime class. Any other type leaves
            // Content empty.
            switch (chatItem.Type)
            {
                case ChatItemType.MessageIn:
                case ChatItemType.MessageOut:
                    item = ((MessageView)chatItem).Body;
                    break;
                case ChatItemType.UnreadSeparator:
                    item = ((UnreadSeparator)chatItem).UnreadCount + " UNREADS";
                    break;
                case ChatItemType.EventSeparator:
                    item = ((EventSeparator)chatItem).Description;
                    break;
            }
            
            // Shows only the last 12 characters of Id; a shorter Id is shown whole.
            return string.Format("Date='{0:f} Type='{1}' Id='{2}' Content='{3}'", chatItem.GetDate().ToDateTime().ToString("g", System.Globalization.CultureInfo.InvariantCulture), chatItem.Type, chatItem.Id.Substring(Math.Max(0, chatItem.Id.Length - 12)), item);
        }
    }
}
