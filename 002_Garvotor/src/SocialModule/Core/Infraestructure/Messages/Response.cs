/*
 * Defines the deserialized envelope of a server message, with its type, status, trackingId and
 * typed body.
 */
using System;

namespace SocialModule.Core.Infraestructure.Messages
{
    public class Response<T>
    {
        private const string Success = "SUCCESS";
        private const string Failure = "FAILURE";

        public string type;
        public string status;
        public string trackingId;
        public T body;

        public Response()
        {
        }

        public bool IsSuccess()
        {
            // Only the exact text SUCCESS counts as success; a null status throws
            // NullReferenceException here.
            return status.Equals(Success);
        }
    }
}
