/*
 * Chat item that separates messages by date; its id is the date number as text, and its equality
 * and hash rest only on that date.
 */
using System;
using Recyclers.Utils;

namespace Recyclers.Domain.Models
{
    public class DateSeparator : ChatItem, IEquatable<DateSeparator>
    {
        private readonly long Date;

        public DateSeparator(long date)
        {
            Date = date;
        }
        
        public ChatItemType ChatItemType => ChatItemType.DateSeparator;

        public string Id => Date.ToString();
        public long GetDate()
        {
            return Date;
        }
        
        public float Height { get; set; }
        
        public int SizeChecksRemaining { get; set; }
        
        public override string ToString()
        {
            // Shows the date after DateUtils.ToMidnight, while Id and equality use the stored
            // value as is.
            return $"Date: {Recyclers.Utils.DateUtils.ToMidnight(Date)}";
        }

        public bool Equals(DateSeparator other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Two separators with the same date are equal even when they are different instances,
            // matching GetHashCode.
            return Date == other.Date;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // Requires the exact same runtime type, so a subclass instance never equals a
            // DateSeparator.
            return obj.GetType() == GetType() && Equals((DateSeparator) obj);
        }

        public override int GetHashCode()
        {
            return Date.GetHashCode();
        }
    }
}
