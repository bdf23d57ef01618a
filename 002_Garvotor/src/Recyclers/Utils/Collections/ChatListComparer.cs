using System;
using Recyclers.Domain.Models;

namespace Recyclers.Utils.Collections
{
    public static class ChatListComparer
    {
        /// <summary>
        /// Orders rows oldest first: the later date is the greater, and equal dates fall back to an
        /// ordinal id comparison so distinct rows keep a fixed order.
        /// </summary>
        public static int GreaterThan(ChatItem x, ChatItem y)
        {
            var byDate = x.GetDate().CompareTo(y.GetDate());
            return byDate != 0 ? byDate : string.Compare(x.Id, y.Id, StringComparison.Ordinal);
        }
    }
}
