/*
 * Plain holder for one socket message: its type, status, body, tracking id and raw text.
 */
using System;

namespace Almenix.Core.Infrastructure.WebSocket
{
    public class Message
    {
        public string type;
        public string status;
        public string body;
        public string trackingId;
        
        private const string Success = "SUCCESS";
        public string rawData;

        public bool IsSuccess()
        {
            // The comparison is exact and case-sensitive against "SUCCESS". status must be set
            // before this is called, or Equals is invoked on null.
            return status.Equals(Success);
        }
        
    }
}
