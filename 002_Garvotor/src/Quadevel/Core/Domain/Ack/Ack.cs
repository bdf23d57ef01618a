/*
 * Acknowledgement state for one message: an optional error, a delivery marker, and lists of the
 * users who received and read it, each paired with a time string. The query methods answer whether
 * it failed, was delivered, or was read by a given user. Times are stored as text and parsed to
 * long only when asked for.
 */
using System.Collections.Generic;
using System.Linq;
using Functional.Maybe;

namespace Quadevel.Core.Domain.Ack
{
    public class Ack
    {
        public Maybe<AckError> Error { get; set; }
        public string MessageId { get; private set; }
        public string TrackingId { get; private set; }
        public string Delivered { get; private set; }
        public List<ACKData> Received { get; private set; }
        public List<ACKData> Read { get; private set; }
        
        public Ack(string messageId, string trackingId, string delivered, Maybe<AckError> error, List<ACKData> received, List<ACKData> read)
        {
            MessageId = messageId;
            TrackingId = trackingId;
            Delivered = delivered;
            Received = received;
            Read = read;
            Error = error;
        }

        public bool HasError()
        {
            return Error.HasValue;
        }
        
        public bool HasReaders()
        {
            return Read.Count > 0;
        }
        
        public bool HasReceivers()
        {
            return Received.Count > 0;
        }
        
        public bool HasBeenDelivered()
        {
            // A null or empty Delivered string counts as not delivered.
            return !string.IsNullOrEmpty(Delivered);
        }

        public bool HasBeenReadBy(string userId)
        {
            return Read.Count(data => data.UserId == userId) > 0;
        }   
        
        public long GetReadTime(string userId)
        {
            // Call only after HasBeenReadBy returns true. First throws when no entry has the user
            // id, and long.Parse throws when Time is not a number.
            return long.Parse(Read.First(data => data.UserId == userId).Time);
        }

        public long GetLastReceived()
        {
            // Needs at least one receiver. Times are sorted as strings, not as numbers, so the
            // latest is picked only when all times have the same number of digits; "9" sorts above
            // "10".
            return long.Parse(Received.OrderByDescending(r => r.Time).First().Time);
        }

        public class ACKData
        {
            public static ACKData Empty = new ACKData("1", "0");

            public ACKData(string userId, string time)
            {
                UserId = userId;
                Time = time;
            }

            public string UserId { get; private set; }
            public string Time { get; private set; }
        }

        public class AckError
        {
            public AckError(string errorCode, string time)
            {
                ErrorCode = errorCode;
                Time = time;
            }

            public string ErrorCode { get; private set; }
            public string Time { get; private set; }
        }
    }
}
