/*
 * Custom chat message data with an id, a conversation and a date, which also serves as a comparer
 * that orders messages by date and then by id.
 */
using System;
using System.Collections.Generic;
using Functional.Maybe;

namespace Recyclers.Domain.Models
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
            // A date tie yields Nothing, so the id comparison decides: both dated 100 with ids "a"
            // and "b" gives a negative result.
            return CompareDate(x,y).OrElse(CompareId(x, y));
        }
        
        private static Maybe<int> CompareDate(CustomMessage x, CustomMessage y)
        {
            var fromDateTimeToInt = x.Date.CompareTo(y.Date);
            return fromDateTimeToInt.Equals(0) ? Maybe<int>.Nothing : fromDateTimeToInt.ToMaybe();
        }
        
        private static int CompareId(CustomMessage x, CustomMessage y)
        {
            // Ordinal comparison keeps the order independent of culture.
            return string.Compare(x.Id, y.Id, StringComparison.Ordinal);
        }
        
        public override string ToString()
        {
            return $"{Id}";
        }
    }
}
