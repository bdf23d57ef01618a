/*
 * Minimal message record that also acts as its own comparer, ordering messages by Date and then by
 * Id. The instance used as the comparer plays no part in the result.
 */
using Functional.Maybe;
using System;
using System.Collections.Generic;

namespace Quadevel.Core.Domain.Messages
{
    public class CustomMessage : IComparer<CustomMessage>
    {
        public CustomMessage(string id, string conversationId, long date)
        {
            Id = id;
            ConversationId = conversationId;
            Date = date;
        }

        public string Id { get; private set; }

        public string ConversationId { get; private set; }

        public long Date { get; private set; }

        public int Compare(CustomMessage x, CustomMessage y)
        {
            // CompareId runs even when the dates differ, because its result is an argument to
            // OrElse. Example: with equal dates, ids "a10" and "a2" compare ordinally with '1'
            // before '2', so "a10" sorts first.
            return CompareDate(x, y).OrElse(CompareId(x, y));
        }

        private static Maybe<int> CompareDate(CustomMessage x, CustomMessage y)
        {
            var result = x.Date.CompareTo(y.Date);
            return result.Equals(0) ? Maybe<int>.Nothing : result.ToMaybe();
        }

        private static int CompareId(CustomMessage x, CustomMessage y)
        {
            return string.Compare(x.Id, y.Id, StringComparison.Ordinal);
        }

        public override string ToString()
        {
            return string.Format("{0}", Id);
        }
    }
}
