/*
 * Comparison functions used to sort messages and chat items. The GreaterThan variants compare in
 * reverse, so a sort puts later values first. For CreatedAt 5 and 9, CreatedAtGreaterThan(5, 9)
 * returns 9.CompareTo(5), which is 1, so the message at 5 is placed after the one at 9. The
 * LessThan variants sort in ascending order.
 */
using Functional.Maybe;
using Quadevel.Core.Domain.Messages;
using Quadevel.Presentation.Chat.View.Items;
using Quadevel.Core.Utils;
using Quadevel.Core.Utils.Extensions;
using System;

namespace Quadevel.Core.Infrastructure.Messages
{
    public static class MessageRepositoryUtils
    {
        public static int LastUpdateGreaterThan(Message m1, Message m2)
        {
            return m2.GetLasUpdate().CompareTo(m1.GetLasUpdate());
        }

        public static int CreatedAtGreaterThan(Message m1, Message m2)
        {
            return m2.CreatedAt.CompareTo(m1.CreatedAt);
        }

        public static int CreatedAtGreaterThan(ChatItem m1, ChatItem m2)
        {
            return m2.GetDate().CompareTo(m1.GetDate());
        }
        /// <summary>
        /// Unlike the others, this overload is an extension method on ChatItem.
        /// </summary>
        public static int CreatedAtLessThan(this ChatItem m1, ChatItem m2)
        {
            return m1.GetDate().CompareTo(m2.GetDate());
        }
        
        public static int CreatedAtLessThan(Message m1, Message m2)
        {
            return m1.CreatedAt.CompareTo(m2.CreatedAt);
        }

    }
}
