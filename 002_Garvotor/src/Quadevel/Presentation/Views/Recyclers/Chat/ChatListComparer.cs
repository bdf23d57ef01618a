/*
 * Orders chat items by the result of CreatedAtLessThan and, when that result is 0, by ordinal
 * comparison of Id.
 */
using Quadevel.Core.Infrastructure.Messages;
using Quadevel.Presentation.Chat.View.Items;
using Functional.Maybe;
using System.Collections.Generic;

namespace Quadevel.Presentation.Views.Recyclers.Chat
{
    public class ChatListComparer : IComparer<ChatItem>
    {
        public int Compare(ChatItem x, ChatItem y)
        {
            // CompareId is evaluated even when the dates differ, since its result is passed to
            // OrElse as a value.
            return CompareDate(x, y).OrElse(CompareId(x, y));
        }

        private static Functional.Maybe.Maybe<int> CompareDate(ChatItem x, ChatItem y)
        {
            var created = x.CreatedAtLessThan(y);
            return created.Equals(0) ? Functional.Maybe.Maybe<int>.Nothing : created.ToMaybe();
        }

        private static int CompareId(ChatItem x, ChatItem y)
        {
            // Ordinal comparison uses character codes, so "a10" sorts before "a9".
            return string.Compare(x.Id, y.Id, System.StringComparison.Ordinal);
        }
    }
}
